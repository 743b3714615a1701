/*
 * A component with an empty 2D trigger-enter handler, so it reacts to nothing.
 */
using UnityEngine;

public class DamageToGhost : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D coll)
    {
    }
}

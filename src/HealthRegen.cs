/*
 * While a Creature stays inside the trigger, HP_cur grows by speed per second.
 */
using UnityEngine;

public class HealthRegen : MonoBehaviour
{
    public float speed;
    private void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.GetComponent<Creature>())
        {
            // For example, speed 2 adds about 2 HP for each second spent inside.
            coll.GetComponent<Creature>().HP_cur += Time.deltaTime * speed;
        }
    }
}

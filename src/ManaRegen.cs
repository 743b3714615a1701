/*
 * While a Creature stays inside the trigger, ST_cur grows by speed per second.
 */
using UnityEngine;

public class ManaRegen : MonoBehaviour
{
    public float speed;
    private void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.GetComponent<Creature>())
        {
            // For example, speed 5 adds about 5 ST for each second spent inside.
            coll.GetComponent<Creature>().ST_cur += Time.deltaTime * speed;
        }
    }
}

/*
 * Damages creatures and containers that stay in its trigger, at most once per timeCD; the cooldown
 * is shared by all colliders inside.
 */
using UnityEngine;
public class TrapDamageContinus : MonoBehaviour
{
    private float currentTime;
	public float timeCD = 0.2f;
    public float damage = 0.3f;

    void OnEnable(){currentTime = 0;}

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (Time.time > currentTime) {

            if (collision.GetComponent<Creature>())
                collision.GetComponent<Creature>().SetDamage(damage);
            else if (collision.GetComponent<Container>())
                collision.GetComponent<Container>().SetDamage(damage < 1 ? damage: damage/3);
        
            currentTime = Time.time + timeCD;   
        }  
        
    }
}

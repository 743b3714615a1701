/*
 * Applies a Debuff to creatures of other factions that enter the trigger. It can remove the debuff
 * when they leave, and it always removes it from those nearby when the zone is destroyed.
 */
using UnityEngine;

public class DeBuffZone : MonoBehaviour
{
    public Debuff effect;
    public bool removeOnExit;
    public c.Factions parentFaction;
    public void Init()
    {
       // Replaces the assigned effect with a copy made by the Debuff constructor. Call this before
       // use, since the enter, exit and destroy checks all match against this instance.
       effect = new Debuff(effect);
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The BuffsContains check keeps the same effect from being added twice to a creature that
        // is already affected.
        if (collision.GetComponent<Creature>() && collision.GetComponent<Creature>().faction != parentFaction && !collision.GetComponent<Creature>().BuffsContains(effect))
        {
            collision.GetComponent<Creature>().AddEffect(effect);
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (removeOnExit && collision.GetComponent<Creature>() && collision.GetComponent<Creature>().faction != parentFaction && collision.GetComponent<Creature>().BuffsContains(effect))
        {
            collision.GetComponent<Creature>().RemoveEffect(effect);
        }
    }
    private void OnDestroy()
    {
        // Removes the effect from other-faction creatures within 1.6 units, even when removeOnExit
        // is off.
        Collider2D[] ps = Physics2D.OverlapCircleAll(transform.position, 1.6f);
        if (ps.Length > 0)
        {
            foreach (var item in ps)
            {
                if (item.GetComponent<Creature>() && item.GetComponent<Creature>().faction != parentFaction && item.GetComponent<Creature>().BuffsContains(effect))
                {
                    item.GetComponent<Creature>().RemoveEffect(effect);
                }
            }
        }
    }
}

/*
 * Particles that hit an object with a Creature or Container send it damage through SendMessage.
 */
using UnityEngine;

public class RayParticleDamage : MonoBehaviour {
    public c.Factions targets;
    public float damage;
    void OnParticleCollision(GameObject other)  
    {
        if (other.GetComponent<Creature>() || other.GetComponent<Container>())
        {
            // SendMessage calls SetDamage on every component of the hit object that has one,
            // passing only the damage value.
            other.SendMessage("SetDamage", damage);
        }
    }
}

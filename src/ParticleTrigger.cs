/*
 * Init stores an owner faction and a damage amount in this component's private fields.
 */
using UnityEngine;

public class ParticleTrigger : MonoBehaviour
{
    c.Factions parent;
    float damage;
    public void Init(c.Factions parent, float damage)
    {
        this.parent = parent;
        this.damage = damage;
    }
}

/*
 * Poisons creatures that stay inside the trigger. A Character is always affected, and a Mob only
 * if its mobClass is in classes.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoisonTrigger : MonoBehaviour
{
    public List<Mob.MobClassess> classes;
    public Debuff AttackDebuff;
    public float damage = 5;
    public float time = 1;
    void Update()
    {
    }
    /// <summary>
    /// Init replaces classes with a fresh list, so call AddClass only after Init. With
    /// defaultTargets, the list starts with animal, humanoid and mutant.
    /// </summary>
    public void Init(float _dmg, float _time, bool defaultTargets = true)
    {
        damage = _dmg;
        time = _time;
        classes = new List<Mob.MobClassess>();
        if (defaultTargets)
        {
            AddClass(Mob.MobClassess.animal);
            AddClass(Mob.MobClassess.humanoid);
            AddClass(Mob.MobClassess.mutant);
        }
    }
    public void AddClass(Mob.MobClassess mobClass)
    {
        classes.Add(mobClass);
    }
    /// <summary>
    /// AddPoison is called on every physics step the creature stays inside, not just once.
    /// </summary>
    private void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.GetComponent<Creature>())
        {
            if (coll.GetComponent<Character>() || (coll.GetComponent<Mob>() && classes.Contains(coll.GetComponent<Mob>().mobClass)))
            {
                coll.GetComponent<Creature>().AddPoison(AttackDebuff);
            }
        }
    }
}

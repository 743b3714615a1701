using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every living thing: faction, health, stamina, level and the effects on it.
/// </summary>
public class Creature : MonoBehaviour
{
    public c.Factions faction;
    public float HP_max = 10;
    [HideInInspector] public float HP_cur;
    [HideInInspector] public float ST_cur;
    public int lvl = 1;

    List<Buff> buffs = new List<Buff>();

    void Start()
    {
        HP_cur = HP_max;
    }

    void Update()
    {
        if (HP_cur > HP_max)
            HP_cur = HP_max;
    }

    /// <summary>
    /// Takes damage times multiplier from HP_cur; at zero the creature dies.
    /// </summary>
    public void SetDamage(float damage, float multiplier = 1, bool pure = false, Creature attacker = null, bool trap = false, bool silent = false, GameObject source = null)
    {
        HP_cur -= damage * multiplier;
        if (HP_cur <= 0)
            Die();
    }

    protected virtual void Die()
    {
    }

    public void AddEffect(Buff effect)
    {
        buffs.Add(effect);
    }

    public void RemoveEffect(Buff effect)
    {
        buffs.Remove(effect);
    }

    public bool BuffsContains(Buff effect)
    {
        return buffs.Contains(effect);
    }

    /// <summary>
    /// Poisons once: a creature that already carries this debuff does not get it again.
    /// </summary>
    public void AddPoison(Debuff poison)
    {
        if (!BuffsContains(poison))
            AddEffect(poison);
    }
}

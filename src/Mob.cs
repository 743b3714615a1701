using UnityEngine;

/// <summary>
/// A monster of the dungeon.
/// </summary>
public class Mob : Creature
{
    public enum MobClassess { animal, humanoid, mutant }
    public MobClassess mobClass;
    public GameObject bloodParticle;
    public GameObject bloodSlimeParticle;

    /// <summary>
    /// A dead mob leaves GameManager's list and count, and is destroyed.
    /// </summary>
    protected override void Die()
    {
        GameManager GM = FindObjectOfType<GameManager>();
        if (GM.mobsGo.Remove(gameObject))
            GM.mobsCount--;
        Destroy(gameObject);
    }
}

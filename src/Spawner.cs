/*
 * Spawns random mobs around itself at intervals while the player is near. FixedUpdate checks the
 * lifetime and simultaneous caps, waits for next, rolls spawnChance, picks a clear spot and
 * registers non-neutral spawns with the GameManager. ClearList drops destroyed mobs and pushes the
 * timer back. OnEnable must run first to cache the player and the GameManager.
 */
using System.Collections.Generic;
using UnityEngine;
public class Spawner : MonoBehaviour
{
    public GameObject[] mobs;
    public float timer;
    public float range;
    [Range(0, 1)] public float spawnChance;
    public int maxCreatures_OneTime;
    public int maxCreatures_All;
    public bool killAllOnDestroy;
    public LayerMask obstacles;
    List<GameObject> mobsList;
    int spawnedCount;
    public float next = 10;
    Transform player;
    GameManager GM;
    void OnEnable()
    {
        mobsList = new List<GameObject>();
        player = FindObjectOfType<PlayerController>().transform;
        GM = FindObjectOfType<GameManager>();
        next = Time.time + timer;
    }

    void FixedUpdate()
    {
        // A maxCreatures_All of zero or less means there is no lifetime cap.
        if (maxCreatures_All > 0 && spawnedCount >= maxCreatures_All) return;
        // The simultaneous cap applies only when maxCreatures_OneTime is nonzero; destroyed
        // entries are pruned first, so only live mobs count.
        if (maxCreatures_OneTime != 0 && mobsList.Count > 0)
        {
            ClearList();
            if (mobsList.Count >= maxCreatures_OneTime) return;
        }
        // All of these must hold at once: the timer has elapsed, a spawnChance roll made each
        // physics step succeeds, the player is within 20 units, and fewer than 35 mobs are
        // tracked.
        if (Time.time > next && Random.value < spawnChance && Vector2.Distance(transform.position, player.position) < 20 && GM.mobsGo.Count < 35)
        {
            int i = 0;
            Vector3 loc = Vector3.zero;
            do
            {
                loc = Vector2.zero + new Vector2(Random.Range(-range, range), Random.Range(-range, range));
                i++;
                // After five failed tries it spawns at its own position, unless that point is
                // itself inside an obstacle, in which case this step spawns nothing.
                if (i > 5)
                {
                    if (Physics2D.OverlapCircle(transform.position, 0.15f, obstacles)) return;
                    else
                    {
                        loc = Vector2.zero;
                        break;
                    }
                }
            } while (Physics2D.OverlapCircle(transform.position + loc, 0.5f, obstacles) || Physics2D.Raycast(transform.position, loc, loc.magnitude, obstacles));
            GameObject go = Instantiate(mobs[Random.Range(0, mobs.Length)], transform.position + loc, Quaternion.identity);
            // Spawned mobs get 70% of the prefab's maximum HP, e.g. 100 becomes 70.
            go.GetComponent<Mob>().HP_max *= 0.7f;
            mobsList.Add(go);
            if (go.GetComponent<Mob>().bloodParticle || go.GetComponent<Mob>().bloodSlimeParticle) Destroy(Instantiate(go.GetComponent<Mob>().bloodParticle ? go.GetComponent<Mob>().bloodParticle : go.GetComponent<Mob>().bloodSlimeParticle, transform.position, transform.rotation), 1);
            if (go.GetComponent<Mob>().faction != c.Factions.neutral)
            {
                GM.mobsGo.Add(go);
                GM.mobsCount++;
            }
            spawnedCount++;
            next = Time.time + timer;
        }
    }
    void ClearList()
    {
        for (int i = mobsList.Count - 1; i >= 0; i--)
        {
            if (mobsList[i] == null)
            {
                mobsList.RemoveAt(i);
                // Each removed mob restarts the delay, so a kill postpones the next spawn by a
                // full timer.
                next = Time.time + timer;
            }
        }
    }
    void OnDestroy()
    {
        if (killAllOnDestroy && mobsList.Count > 0)
            foreach (var mob in mobsList)
                if (mob != null && mob.GetComponent<Creature>())
                {
                    mob.GetComponent<Creature>().SetDamage(mob.GetComponent<Creature>().HP_cur, 1, true, null, false, true);
                }
    }
}

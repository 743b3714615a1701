/*
 * Prepares hidden spawns at Start and releases them when this object is destroyed. Start
 * instantiates random prefabs from obj at clear spots around the object and keeps them inactive in
 * objects. OnDestroy activates them and, for those with a Mob, plays a blood effect and registers
 * them with the GameManager found through the GameController tag.
 */
using System.Collections.Generic;
using UnityEngine;
public class SpawnOnDestroy : MonoBehaviour
{
    public GameObject[] obj;
    public int minMobsCount;
    public int maxMobsCount;
    public float range;
    public LayerMask obstacles;

    List<GameObject> objects;

    void Start()
    {
        objects = new List<GameObject>();
        // The int overload of Random.Range excludes the maximum, so min 2 and max 5 gives 2 to 4
        // mobs.
        int mobCount = Random.Range(minMobsCount, maxMobsCount);
        while (mobCount > 0)
        {
            int i = 0;
            Vector3 loc = Vector3.zero;
            // Tries random offsets in a square of side 2·range until a 0.5-radius spot is free of
            // obstacles and the line from the centre to it is unblocked; after 30 failures it
            // falls back to the centre.
            do
            {
                loc = Vector2.zero + new Vector2(Random.Range(-range, range), Random.Range(-range, range));
                i++;
                if (i > 30)
                {
                    loc = Vector2.zero;
                    break;
                }
            } while (Physics2D.OverlapCircle(transform.position + loc, 0.5f, obstacles) || Physics2D.Raycast(transform.position, loc, loc.magnitude, obstacles));
            GameObject go = Instantiate(obj[obj.Length > 0 ? Random.Range(0, obj.Length) : 0], transform.position + loc, Quaternion.identity);
            // Only instances with a Mob count toward mobCount, so non-mob entries are extra and
            // the loop runs until enough mobs are made; with no Mob in obj every instance counts.
            if (go.GetComponent<Mob>() || System.Array.TrueForAll(obj, o => !o.GetComponent<Mob>())) mobCount -= 1;
            go.SetActive(false);
            objects.Add(go);
        }
    }
    void OnDestroy()
    {
        // Release is skipped while time is paused, when there is no GameController, or when its
        // mobsGo list is empty, so the prepared instances then stay inactive.
        if (minMobsCount <= maxMobsCount && maxMobsCount > 0 && obj.Length > 0 && Time.timeScale > 0 && GameObject.FindGameObjectWithTag("GameController") && GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManager>().mobsGo.Count > 0)
            foreach (var mob in objects)
            {
                if (mob.GetComponent<Mob>())
                {
                    if(mob.GetComponent<Mob>().bloodParticle || mob.GetComponent<Mob>().bloodSlimeParticle) Destroy(Instantiate(mob.GetComponent<Mob>().bloodParticle? mob.GetComponent<Mob>().bloodParticle: mob.GetComponent<Mob>().bloodSlimeParticle, transform.position, transform.rotation), 1);
                    GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManager>().mobsGo.Add(mob);
                    GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManager>().mobsCount++;
                }
                mob.SetActive(true);
            }
    }
}

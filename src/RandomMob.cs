/*
 * Stands in a level as a spawn marker. Init maps the floor name in next to a location. Replace
 * spawns a random mob from that location's list, raises its level by the saved depth, aims it at
 * the player, registers it with the GameManager and removes the marker.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomMob : MonoBehaviour
{
    c.MapTypes location;
    public List<GameObject> catacombsMobs;
    public List<GameObject> cryptMobs;
    public List<GameObject> prisonMobs;
    public List<GameObject> tombMobs;
    public List<GameObject> waterDungMobs;
    public List<GameObject> ruinsMobs;
    /// <summary>
    /// Must be set before Init. A name that matches no case leaves location at its default value.
    /// </summary>
    [HideInInspector] public string next;
    public void Init()
    {
        switch (next)
        {
            // Boss floors of the catacombs and prison use the same mob pools as their normal
            // floors.
            case "floor_catacombs":
            case "floor_catacombsBoss":
                location = c.MapTypes.CATACOMBS;
                break;
            case "floor_crypt":
                location = c.MapTypes.CRYPT;
                break;
            case "floor_prison":
            case "floor_prisonBoss":
                location = c.MapTypes.PRISON;
                break;
            case "floor_tomb":
                location = c.MapTypes.TOMB;
                break;
            case "floor_waterDung":
                location = c.MapTypes.WATERDUNG;
                break;
            case "floor_ruins":
                location = c.MapTypes.RUINs;
                break;
            default:
                break;
        }
        Replace();
    }
    void Replace()
    {
        AIController aic = null;
        switch (location)
        {
            case c.MapTypes.CATACOMBS:
                aic = Instantiate(catacombsMobs[Random.Range(0, catacombsMobs.Count)], transform.position, transform.rotation).GetComponent<AIController>();
                break;
            case c.MapTypes.PRISON:
                aic = Instantiate(prisonMobs[Random.Range(0, prisonMobs.Count)], transform.position, transform.rotation).GetComponent<AIController>();
                break;
            case c.MapTypes.CRYPT:
                aic = Instantiate(cryptMobs[Random.Range(0, cryptMobs.Count)], transform.position, transform.rotation).GetComponent<AIController>();
                break;
            case c.MapTypes.TOMB:
                aic = Instantiate(tombMobs[Random.Range(0, tombMobs.Count)], transform.position, transform.rotation).GetComponent<AIController>();
                break;
            case c.MapTypes.WATERDUNG:
                aic = Instantiate(waterDungMobs[Random.Range(0, waterDungMobs.Count)], transform.position, transform.rotation).GetComponent<AIController>();
                break;
            case c.MapTypes.RUINs:
                aic = Instantiate(ruinsMobs[Random.Range(0, ruinsMobs.Count)], transform.position, transform.rotation).GetComponent<AIController>();
                break;
            default:
                break;
        }
        // Adds the saved depth times a random 0.8 to 1.2, cut to an int. For example, a depth of
        // 10 adds between 8 and 12 levels.
        aic.GetComponent<Creature>().lvl += (int)(PlayerPrefs.GetInt("realDeep") * Random.Range(0.8f, 1.2f));
        aic.target = FindObjectOfType<PlayerController>().transform;
        // The new mob starts out with Staing(0f) and turns toward the player before it joins the
        // GameManager's mob count and list.
        aic.Staing(0f);
        aic.transform.LookAt(aic.target, transform.forward);
        FindObjectOfType<GameManager>().mobsCount++;
        FindObjectOfType<GameManager>().mobsGo.Add(aic.gameObject);
        Destroy(gameObject);
    }
}

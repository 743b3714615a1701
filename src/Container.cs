/*
 * A breakable object: it takes hits, rolls its loot when it spawns, and on breaking plays effects,
 * applies a debuff in an area, drops the loot, counts achievement progress and destroys itself or
 * its parent. Start scales price by the dungeon level and then calls GenerateLoot, which fills
 * droped with inactive item copies. SetDamage hands those copies to the game manager when hp runs
 * out. OnDestroy turns a linked Master NPC hostile.
 */
using SmartLocalization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class Container : MonoBehaviour
{
    public float hp;
    public float price;
    public bool DestroyParent;
    public List<GameObject> itemsList;
    /// <summary>
    /// Inactive item instances rolled at spawn and handed to GM.CreateLoot when the object breaks.
    /// </summary>
    private List<GameObject> droped = new List<GameObject>();
    public float explRange;
    public float explDamage;
    public GameObject DestroyedParticles;
    public bool hide;
    public Debuff AttackDebuff;
    public bool canBarricadeArch;
    public NPC Master;
    public SpriteRenderer[] ShowItemsSRs;
    /// <summary>
    /// Set while Shake runs, so a new shake cannot start mid-shake and record an offset position as
    /// its rest position.
    /// </summary>
    bool shaked;

    public AudioClip DestroySound;

    GameManager GM;
    void Start()
    {
        GM = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManager>();
        // For example, a base price of 20 on dungeon level 3 with a factor of 1.0 becomes 60. This
        // must come before GenerateLoot, which spends price as its loot budget.
        price *= Random.Range(0.5f, 1.5f) * GM.curDungLvl;
        GenerateLoot();
    }
    public void SetDamage(float dmg = 1, bool notPlayerDamage = false)
    {
        // Callers that pass notPlayerDamage skip the camera shake.
        if (!notPlayerDamage)
        {
            GM.CC.Shake(0.05f, 0.05f);
        }
        // Each call removes exactly one hp, whatever dmg is.
        hp--;
        if (hp <= 0)
        {
            if (DestroySound != null)
            {
                GM.SFX.PlaySFX(DestroySound, transform.position);
            }
            // The blast only applies AttackDebuff through AddPoison to every Creature within
            // explRange.
            if (explRange > 0)
            {
                Collider2D[] ps = Physics2D.OverlapCircleAll(transform.position, explRange);
                foreach (var item in ps)
                {
                    if (item.GetComponent<Creature>())
                    {
                        item.GetComponent<Creature>().AddPoison(AttackDebuff);
                    }
                }
            }
            GM.CreateLoot(droped, transform.position);
            // Coffins are recognised by the name of their spawned clone. Once the counter reaches
            // 50, each later break reports the achievement again.
            if (gameObject.name == "SpawnerCoffin(Clone)")
            {
                PlayerPrefs.SetInt("coffins", PlayerPrefs.GetInt("coffins") + 1);
                if (PlayerPrefs.GetInt("coffins") >= 50 && Social.localUser.authenticated)
                {
                    Social.ReportProgress("ACHIEVEMENT_ID_COFFINS", 100.0f, (bool success) =>
                    {
                        return;
                    });
                }
            }
            if (hide)
            {

                GM.GetComponent<PopupTextManager>().CreatePopupText(Camera.main.WorldToScreenPoint(transform.position), LanguageManager.Instance.GetTextValue("hidenObject"), new Color(0.6f, 0.1f, 0.8f), 1.8f);
                PlayerPrefs.SetInt("hiddenDesr", PlayerPrefs.GetInt("hiddenDesr") + 1);
                // The "miner" key is written only when the report succeeds, so it is retried on
                // later breaks until then.
                if (Social.localUser.authenticated && !PlayerPrefs.HasKey("miner") && PlayerPrefs.GetInt("hiddenDesr") >= 50)
                {
                    Social.ReportProgress("ACHIEVEMENT_ID_MINER", 100.0f, (bool success) =>
                    {
                        if (success) PlayerPrefs.SetInt("miner", 1);
                        return;
                    });
                }
            }
            Destroy(Instantiate(DestroyedParticles, transform.position, Quaternion.identity), 1);
            // With DestroyParent set, the whole parent object goes. Without a parent, only this
            // object is destroyed.
            if (DestroyParent && transform.parent != null)
            {
                Destroy(transform.parent.gameObject);
            }
            else
            {
                Destroy(gameObject);
            }

        }
        else if (!shaked)
        {
            StartCoroutine(Shake(0.06f, 0.12f));
        }
    }
    /// <summary>
    /// Rolls items until the running value i reaches price; a 30% chance per roll, or a skipped or
    /// failed equip item, adds a fraction of price (a roll or a skip at least 1), so the loop ends.
    /// Equip items are taken out of itemsList, so each appears at most once.
    /// </summary>
    void GenerateLoot()
    {
        if (itemsList.Count > 0)
        {
            int i = 0;
            // i is an int while price is a float, so the loop runs until i reaches price rounded
            // up. For example, with price 100, a 30% roll adds 10.
            while (i < price)
            {
                if (itemsList.Count == 0)
                {
                    break;
                }
                if (Random.value < 0.3f)
                {
                    i += Mathf.Max(1, (int)(price / 10));
                }
                else
                {
                    int r = Random.Range(0, itemsList.Count);
                    if (itemsList[r].GetComponent<ItemDrop>().equipItem == null)
                    {
                        i += itemsList[r].GetComponent<ItemDrop>().PricePerUnit * itemsList[r].GetComponent<ItemDrop>().Value;
                        droped.Add(Instantiate(itemsList[r]));
                        droped[droped.Count - 1].SetActive(false);
                        continue;
                    }
                    else if (itemsList[r].GetComponent<ItemDrop>().equipItem.Price / 4 <= price)
                    {
                        itemsList[r].GetComponent<ItemDrop>().equipItem.UpChance(Random.value - 0.15f);
                        if (itemsList[r].GetComponent<ItemDrop>().equipItem.CanGenerateItem())
                        {
                            i += itemsList[r].GetComponent<ItemDrop>().equipItem.Price;
                            droped.Add(Instantiate(itemsList[r]));
                            droped[droped.Count - 1].SetActive(false);
                            itemsList.RemoveAt(r);
                        }
                        else
                        {
                            i += (int)(price / 30);
                            continue;
                        }
                    }
                    else
                    {
                        i += Mathf.Max(1, (int)(price / 10));
                        continue;
                    }
                }

            }
            // Shows the icons of the rolled equip items in drop order. Only as many renderers are
            // filled as there are such items, and the rest keep their current sprite.
            if (droped != null && droped.Count > 0 && ShowItemsSRs != null && ShowItemsSRs.Length > 0)
            {
                List<ItemDrop> ides = new List<ItemDrop>();
                foreach (var item in droped)
                {
                    if (item.GetComponentInChildren<ItemDrop>(true) && item.GetComponentInChildren<ItemDrop>(true).equipItem != null)
                    {
                        ides.Add(item.GetComponentInChildren<ItemDrop>(true));
                    }
                }
                if (ides.Count == 0)
                {
                    return;
                }
                for (int j = 0; j < ShowItemsSRs.Length; j++)
                {
                    if (j > ides.Count - 1)
                    {
                        return;
                    }
                    ShowItemsSRs[j].sprite = ides[j].equipItem.Icon;
                }
            }
        }
    }
    IEnumerator Shake(float time, float str)
    {
        // Each frame moves the object by up to str on each axis and then snaps it back to
        // defPosition, until time seconds have passed.
        float next = Time.time + time;
        Vector2 defPosition = transform.position;
        shaked = true;
        do
        {
            transform.position = new Vector2(transform.position.x + Random.Range(-str, str), transform.position.y + Random.Range(-str, str));
            yield return new WaitForEndOfFrame();
            transform.position = defPosition;

        } while (Time.time < next);
        shaked = false;
    }
    /// <summary>
    /// Only does something when a Master NPC is linked. That NPC is switched to the HumanNoFriendly
    /// faction, put into a fight with a mass of 1, and, if it has a UsableObject child, the use
    /// button is hidden.
    /// </summary>
    private void OnDestroy()
    {
        if (Master != null)
        {
            Master.faction = c.Factions.HumanNoFriendly;
            Master.GetComponent<AIController>().OverlapTargets(off: false);
            Master.atFight = true;
            Master.GetComponent<Rigidbody2D>().mass = 1f;
            if (Master.GetComponentInChildren<UsableObject>() && GameObject.FindGameObjectWithTag("GameController"))
            {
                GM.UseButton.gameObject.SetActive(false);
            }
        }
    }
}

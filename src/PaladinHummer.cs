/*
 * Drives a boss's thrown hammer. When enabled, it chases the Character, or the Character's
 * position at launch, until time reaches timeToActive. It then flies back to parent, fires the
 * boss event and deactivates. The TimedDamage coroutine hits everything within 1.45 units every
 * 0.3 s and is the only thing that advances time. Direct contact deals 3 damage.
 */
using System.Collections;
using UnityEngine;

public class PaladinHummer : MonoBehaviour
{
    public Transform hummer;
    public Transform parent;
    public c.Factions targetFaction;
    public float timeToActive;
    public bool follow;
    Rigidbody2D rigid;
    Vector3 targetPos;
    Transform targetTransform;
    float time;
    private void OnEnable()
    {
        // The target and its starting position are captured again on every enable, so each throw
        // aims afresh.
        targetTransform = FindObjectOfType<Character>().transform;
        targetPos = targetTransform.position;
        time = 0;
        if (rigid == null)
        {
            rigid = GetComponent<Rigidbody2D>();
        }
        StartCoroutine(TimedDamage());
    }
    private void Update()
    {
        // time grows only by 0.3 per coroutine tick. For example, with timeToActive 3 the return
        // starts after about 10 ticks, roughly 3 s.
        if (time < timeToActive)
        {
            if (follow)
            {
                rigid.velocity = (targetTransform.position - transform.position) * 65f * Time.deltaTime;
            }
            else
            {
                rigid.velocity = (targetPos - transform.position) * 120f * Time.deltaTime;
            }
        }
        else
        {
            rigid.velocity = (parent.position - transform.position) * 150f * Time.deltaTime;
            // A squared distance below 0.5 means the hammer is within about 0.71 units of parent.
            if ((parent.position - transform.position).sqrMagnitude < 0.5f)
            {
                StopCoroutine(TimedDamage());
                parent.GetComponent<BossAI_Paladin>().HummerSkillEvent();
                gameObject.SetActive(false);
            }
        }
        // Spins the hammer 45 degrees every frame.
        hummer.Rotate(hummer.forward, 45);
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        SendDamage(collision, 3);
    }
    void SendDamage(Collider2D c, float damage)
    {
        // Creatures take damage only if they belong to targetFaction, while any Container is hit
        // regardless.
        if (c.GetComponent<Creature>() && c.GetComponent<Creature>().faction == targetFaction)
        {
            c.GetComponent<Creature>().SetDamage(damage, 1f, false, null, false, false, null);
        }
        else if (c.GetComponent<Container>())
        {
            c.GetComponent<Container>().SetDamage(1);
        }
    }
    IEnumerator TimedDamage()
    {
        while (gameObject.activeInHierarchy)
        {
            // The chase phase is capped at 10 seconds.
            if (timeToActive > 10)
            {
                timeToActive = 10;
            }
            Collider2D[] colls = Physics2D.OverlapCircleAll(transform.position, 1.45f);
            foreach (var c in colls)
            {
                SendDamage(c, 0.5f);
            }
            time += 0.3f;
            yield return new WaitForSeconds(0.3f);
        }
    }
}

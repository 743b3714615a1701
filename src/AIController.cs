using UnityEngine;

/// <summary>
/// Moves its creature to the target unless told to stay, and looks around for targets.
/// </summary>
public class AIController : MonoBehaviour
{
    public Transform target;
    public float viewRange = 5;
    public float speed = 1;

    float stayTime;
    Creature creature;
    Rigidbody2D rigid;

    void Awake()
    {
        creature = GetComponent<Creature>();
        rigid = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        if (target != null && rigid != null)
            rigid.velocity = Time.time < stayTime ? Vector2.zero : (Vector2)(target.position - transform.position).normalized * speed;
    }

    /// <summary>
    /// Stands still for time seconds.
    /// </summary>
    public void Staing(float time)
    {
        stayTime = Time.time + time;
    }

    /// <summary>
    /// Targets the first creature of another faction within viewRange; off drops the target.
    /// </summary>
    public void OverlapTargets(bool off)
    {
        target = null;
        if (off)
            return;
        foreach (var coll in Physics2D.OverlapCircleAll(transform.position, viewRange))
        {
            Creature other = coll.GetComponent<Creature>();
            if (other && other.faction != creature.faction)
            {
                target = other.transform;
                return;
            }
        }
    }
}

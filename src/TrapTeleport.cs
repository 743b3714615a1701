/*
 * Runs a one-shot teleport trap linked to the other TrapTeleport objects present when it was
 * enabled. When a creature enters, Activate fades the sprite, then moves all creatures within
 * radius to one random surviving partner, destroys that partner if anyone moved, and destroys
 * itself. With no partner left it damages creatures and containers instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrapTeleport : MonoBehaviour
{
    public float activateSpeed;
    public float damage = 15;
    public GameObject DestroyParticles;
    public GameObject UseParticles;
    public LayerMask targets;
    public AudioClip ActivateSound;
    public AudioClip DestroySound;
    public float radius = 1;

    SpriteRenderer SR;
    bool activated;
    List<TrapTeleport> TT;

    void OnEnable()
    {
        SR = GetComponent<SpriteRenderer>();
        damage += (int)(PlayerPrefs.GetInt("realDeep") * Random.Range(0.8f, 1.2f));

        // Partners are captured once at enable time, so traps created later are not included.
        TT = new List<TrapTeleport>(FindObjectsOfType<TrapTeleport>());
        TT.Remove(this);
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!activated && collision.GetComponent<Creature>())
        {
            activated = true;
            StartCoroutine(Activate());
        }
    }

    IEnumerator Activate() {

        if(ActivateSound)FindObjectOfType<SFXController>().PlaySFX(ActivateSound, transform.position);

        while (SR.color.r < 0.7f)
        {
            SR.color = Color.Lerp(SR.color, Color.white, activateSpeed * Time.fixedDeltaTime);
            yield return new WaitForFixedUpdate();
        }

        var colls = Physics2D.OverlapCircleAll(transform.position, radius, targets);
        int index = -1;

        if (TT != null && TT.Count > 0)
        {
            // The loop runs backward so RemoveAt skips no entries while it drops partners already
            // destroyed, such as ones used by an earlier teleport.
            for (int k = TT.Count - 1; k >= 0; k--)
            {
                if (TT[k] == null)
                {
                    TT.RemoveAt(k);
                }
            }
        } 

        foreach (var mob in colls)
        {
            if (mob.GetComponent<Creature>()) {

                if(TT != null && TT.Count > 0)
                {

                    // The destination is chosen once, so every creature in the circle lands on the
                    // same partner.
                    if (index == -1) index = TT.Count == 1 ? 0 : Random.Range(0, TT.Count);
                    mob.transform.position = TT[index].transform.position;

                    if (DestroySound) FindObjectOfType<SFXController>().PlaySFX(DestroySound, transform.position);
                    Destroy(Instantiate(UseParticles, mob.transform.position, Quaternion.identity), 1.2f);       
                        
                }else mob.GetComponent<Creature>().SetDamage(damage, 1, true, null, true);

            } else {
                // Containers are damaged only when no partner exists.
                if(TT == null || TT.Count == 0)
                    if (mob.GetComponent<Container>())
                        mob.GetComponent<Container>().SetDamage();
            }
        }

        if (DestroySound) FindObjectOfType<SFXController>().PlaySFX(DestroySound, transform.position);

        // A used destination is destroyed along with this trap, so each pair works once.
        if(index != -1)
        {
            Destroy(Instantiate(DestroyParticles, TT[index].transform.position, Quaternion.identity), 1.2f);
            Destroy(TT[index].gameObject);
        }

        Destroy(Instantiate(DestroyParticles, transform.position, Quaternion.identity), 1.2f);
        Destroy(this.gameObject);
    }
}

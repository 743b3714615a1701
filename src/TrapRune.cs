/*
 * Runs a one-shot rune trap. The first creature entering its trigger starts Activate, which fades
 * the sprite toward white. It then damages and applies effects to creatures within radius and hits
 * containers, plays sounds, spawns particles and destroys the rune.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrapRune : MonoBehaviour
{
    public float activateSpeed;
    public float damage;
    public GameObject DestroyParticles;
    public LayerMask targets;
    public List<Debuff> effects;
    public bool RandomEffect;
    public AudioClip ActivateSound;
    public AudioClip DestroySound;
    public float radius = 1;

    SpriteRenderer SR;
    bool activated;

    void OnEnable()
    {
        SR = GetComponent<SpriteRenderer>();
        // Adds the stored realDeep value scaled by 0.8 to 1.2 and truncated; e.g. realDeep 10 with
        // factor 1.15 adds 11.
        damage += (int)(PlayerPrefs.GetInt("realDeep") * Random.Range(0.8f, 1.2f));
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!activated && collision.GetComponent<Creature>())
        {
            // Set before the coroutine starts so that later entries do not start it again.
            activated = true;
            StartCoroutine(Activate());
        }
    }

    IEnumerator Activate() {

        if(ActivateSound) FindObjectOfType<SFXController>().PlaySFX(ActivateSound, transform.position);

        // Lerps the colour a fraction per physics step until red reaches 0.7, so the charge-up
        // time depends on activateSpeed and the sprite's starting colour.
        while (SR.color.r < 0.7f)
        { 
            SR.color = Color.Lerp(SR.color, Color.white, activateSpeed * Time.fixedDeltaTime);
            yield return new WaitForFixedUpdate();
        }
        var colls = Physics2D.OverlapCircleAll(transform.position, radius, targets);
        foreach (var mob in colls)
        {
            if (mob.GetComponent<Creature>()) {

                if (damage != 0) mob.GetComponent<Creature>().SetDamage(damage,1,true, null, true);

                if (effects != null && effects.Count > 0)
                {
                    // A single effect is always applied; with several, RandomEffect picks one per
                    // creature, otherwise every effect is applied.
                    if(effects.Count == 1)
                    {
                        mob.GetComponent<Creature>().AddEffect(effects[0]);
                    }
                    else
                    {
                        if (RandomEffect)
                        {
                            int rand = Random.Range(0, effects.Count);
                            mob.GetComponent<Creature>().AddEffect(effects[rand]);
                        } else {
                            foreach (var effect in effects)
                            {
                                mob.GetComponent<Creature>().AddEffect(effect);
                            }
                        }
                    }
                }

            } else {
                if (damage != 0 && mob.GetComponent<Container>())
                    mob.GetComponent<Container>().SetDamage();
            }
        }
        
        if(DestroySound) FindObjectOfType<SFXController>().PlaySFX(DestroySound, transform.position);
        // The particles are destroyed after 1.2 seconds, separately from the rune.
        Destroy(Instantiate(DestroyParticles, transform.position, Quaternion.identity), 1.2f);

        Destroy(this.gameObject);
    }
}

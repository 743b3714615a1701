/*
 * A teleport pad that moves the target to a randomly chosen other pad in the scene. Both the used
 * pad and the destination then go through a cooldown in which their sprites fade back from dim
 * toward white, and use is refused until that fade ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UO_RandomTeleport : IUO
{
	public GameObject particles;
	private List<UO_RandomTeleport> teleports;
	private SpriteRenderer SR;
    private bool canUse;

	public override void Initialize()
	{
        SR = GetComponentInChildren<SpriteRenderer>();
        canUse = true;

        teleports = new List<UO_RandomTeleport>(FindObjectsOfType<UO_RandomTeleport>());
        // Because the pad removes itself from the list, a scene with a single pad has an empty
        // list, so Condition stays false and the pad is drawn dimmed.
        teleports.Remove(this);

        SR.color = (Condition(null)) ? Color.white : new Color(0.5f,0.5f,0.5f,0.2f);
	}

    public override bool Condition(Creature t)
    {
        return (canUse && teleports != null && teleports.Count > 0);
    }

    public override void OnUse()
	{
		// random position
        int r = (teleports.Count == 1) ? 0 : Random.Range(0, teleports.Count);

        target.transform.position = teleports[r].transform.position;
        teleports[r].ResetTeleport();

		Destroy(Instantiate(particles, target.transform.position, Quaternion.identity),3);

        ResetTeleport();
    }

    public void ResetTeleport()
    {
        // Stopping the running coroutines first means a second reset restarts the fade instead of
        // running two fades at once.
        StopAllCoroutines();
        StartCoroutine(Activation());
    }

    IEnumerator Activation()
    {

        canUse = false;
        SR.color = new Color(0.5f, 0.5f, 0.5f, 0.2f);

        // Each frame the colour moves 0.0015 of the way toward white, starting from alpha 0.2; the
        // loop ends once alpha reaches 0.7, so the length of the cooldown depends on the frame
        // rate.
        while (SR.color.a < 0.7f)
        {
            SR.color = Color.Lerp(SR.color, Color.white, 0.0015f);
            yield return null;
        }

        canUse = true;
    }
}

/*
 * A shop trigger on an NPC. It can be used only while that NPC's faction is Human, turns the NPC
 * toward the player while they stay, and opens the sell screen on use.
 */
using UnityEngine;

public class UO_Shop : IUO
{
	private GameManager GM;
	private Controller ctrl;
    private NPC npc;

	public override void Initialize ()
	{
		GM = GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameManager> ();
		ctrl = GetComponentInParent<Controller> ();
        npc = transform.root.GetComponentInChildren<NPC>();
	}

	public override bool Condition(Creature t)
	{
		return npc.faction == c.Factions.Human;
	}

	public override void OnStay ()
	{
		if (target != null && ctrl != null)
            ctrl.Rotate(target.transform.position - transform.parent.position, false);
    }

	public override void OnUse ()
	{
		GM.DisplaySell ();
	}
}

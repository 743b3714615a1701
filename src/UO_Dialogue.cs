/*
 * A dialogue trigger on an NPC. Initialize finds the dialogue system and the NPC's controller.
 * Using it points the dialogue system at this NPC and starts the dialogue, leaving the trigger
 * closes it, and while the player stays the NPC turns toward them.
 */
using UnityEngine;

public class UO_Dialogue : IUO
{
	private DialogueSystem DS;
	private NPC npc;
	private Controller ctrl;
    private GameManager GM;

	public override void Initialize ()
	{
		DS = FindObjectOfType<DialogueSystem> ();
		npc = GetComponentInParent<NPC>();
		ctrl = npc.GetComponent<Controller> ();
        GM = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManager>();
    }

	public override bool Condition(Creature t)
	{
		// Use is refused while the NPC is fighting or while a dialogue is already showing.
		return !npc.atFight && !DS.show;
	}

	public override void OnStay ()
	{
		if (target)
			ctrl.Rotate (target.transform.position - ctrl.transform.position, false);
	}

	public override void OnUse ()
	{
		SetTarget ();
		DS.StartDialogue();		
	}

	public override void OnExit ()
	{
		Debug.Log ("Dialogue: ON EXIT");
		CloseDialogue ();
	}

	public void SetTarget()
	{
		DS.target = npc; 
	}

	public void CloseDialogue()
	{
        DS.CloseDialog(npc);        
    }
}

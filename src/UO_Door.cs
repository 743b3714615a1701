/*
 * A door that swaps its Opened and Closed objects on each use; while needKey is set it cannot be
 * used, and each physics step it is passed to GM.CheckIUO.
 */
using UnityEngine;

public class UO_Door : IUO
{
	private bool opened;
	public bool needKey;
	public GameObject Opened, Closed;

    private GameManager GM;

    public override void Initialize()
    {
        GM = FindObjectOfType<GameManager>();
    }

    public override bool Condition(Creature t)
	{
		return !needKey;
	}

	public override void OnStay()
	{
		if (!Condition(null))
			GM.CheckIUO(UO);
	}

	public override void OnUse()
	{
		if (!needKey)
		{
			opened = !opened;
			UpdateDoor ();
		}
	}

	public void UpdateDoor()
	{
		Opened.SetActive (opened);
		Closed.SetActive (!opened);
	}
}

/*
 * A trigger-based usable object. It finds the IUO behaviour among its children, registers itself
 * with the game manager when a player that meets the behaviour's Condition enters, and calls
 * CheckIUO on exit and on destruction. OnUse plays a sound and then forwards to the behaviour,
 * whose target tracks the creature inside the trigger.
 */
using UnityEngine;

public class UsableObject : MonoBehaviour
{
    [HideInInspector] public IUO _IUO;

    public bool disableButtonOnUse = true;

    public Sprite Icon;
    public AudioClip SFX_OnUse, SFX_OnTriggerEnter;

	private GameManager GM;
    private SFXController SFX;

    private void Awake()
    {
        GM = FindObjectOfType<GameManager>();
        _IUO = GetComponentInChildren<IUO>();

        SFX = FindObjectOfType<SFXController>();
    }

    private void Start()
    {
        // UO is assigned only after Initialize returns, so overrides of Initialize cannot use it
        // yet.
        _IUO.Initialize();
        _IUO.UO = this;
    }

    public void OnUse()
	{	
        // This requires a target set by OnTriggerEnter2D, and a target with no HP left cannot use
        // the object.
        if (_IUO.target.HP_cur <= 0)
            return;

        // If no SFX controller was found in Awake, the game manager's controller is used instead.
        if (!SFX && GM.SFX)
            SFX = GM.SFX;
        
        if (SFX && SFX_OnUse)
            SFX.PlaySFX(SFX_OnUse, transform.position);       

        _IUO.OnUse ();
	}

	private void OnTriggerEnter2D (Collider2D collision)
	{
		if (collision.tag == "Player" && _IUO.Condition(collision.GetComponent<Creature>()))
		{
            if (SFX && SFX_OnTriggerEnter)
                SFX.PlaySFX(SFX_OnTriggerEnter, SFX.transform.position);
                        
            GM.SetIUO (this);
			_IUO.target = collision.GetComponent<Creature> ();
		}
	}

	private void OnTriggerExit2D (Collider2D collision)
	{
		// Only the creature that was stored as the target clears it, so another Player-tagged
		// collider leaving the trigger has no effect.
		if (collision.tag == "Player" && collision.GetComponent<Creature>() == _IUO.target)
		{
			_IUO.target = null;
			GM.CheckIUO (this);
			_IUO.OnExit ();
		}			
	}

	private void OnDestroy ()
	{
		GM.CheckIUO (this);
	}
}

/*
 * A wall torch that starts lit with probability activateChance. Using a lit torch puts it out and
 * drops a torch item, while using an unlit one lights it by taking a torch item from a Character's
 * inventory.
 */
using UnityEngine;

public class UO_Torch : IUO
{
    public GameObject activeTorch, torchDrop;

    [Range(0,1)]
    public float activateChance = 0.5f;
    
    public Item torchItem;

	private bool active;

    public override void Initialize()
    {
        if (Random.value < activateChance)
            active = true;
        
        activeTorch.SetActive(active);
    }	

    public override bool Condition(Creature t)
    {
        // A creature that is not a Character can use the torch only while it is lit.
        return active || t is Character && ((Character)t).inventory.Contains(torchItem);
    }

    public override void OnUse()
    {
        if (active)
        {
            activeTorch.SetActive(false);
            Instantiate(torchDrop, transform.position, torchDrop.transform.rotation).GetComponent<ItemDrop>().Init(0.1f);
        }
        else
            if (target is Character && ((Character)target).inventory.Contains(torchItem))
            {
                ((Character)target).inventory.Remove(torchItem);
                activeTorch.SetActive(true);
                GameObject.FindGameObjectWithTag("GameController").GetComponentInChildren<PopupTextManager>().CreatePopupText(Camera.main.WorldToScreenPoint(transform.position),
                SmartLocalization.LanguageManager.Instance.GetTextValue("uo_torchOn"), Color.magenta, 1.5f);
            }
            else
                return;

		// This line is reached only when one of the branches above acted, because the failed case
		// returns early; that keeps active from flipping on a use that did nothing.
		active = !active;
    }

}

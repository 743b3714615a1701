using UnityEngine;

/// <summary>
/// An item lying on the floor: an equip item, or Value units worth PricePerUnit each.
/// </summary>
public class ItemDrop : MonoBehaviour
{
    public Item equipItem;
    public int PricePerUnit;
    public int Value = 1;

    /// <summary>
    /// Throws the drop up to spread units away from where it appeared.
    /// </summary>
    public void Init(float spread)
    {
        transform.position += new Vector3(Random.Range(-spread, spread), Random.Range(-spread, spread));
    }
}

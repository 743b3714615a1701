using UnityEngine;

/// <summary>
/// An item asset: its icon, its price and the chance, raised roll by roll, that loot generates it.
/// </summary>
public class Item : ScriptableObject
{
    public Sprite Icon;
    public int Price;

    float chance;

    /// <summary>
    /// Raises the chance of generating the item by value; a negative value lowers it.
    /// </summary>
    public void UpChance(float value)
    {
        chance += value;
    }

    /// <summary>
    /// True once the chance has reached 1, which it then spends.
    /// </summary>
    public bool CanGenerateItem()
    {
        if (chance < 1)
            return false;
        chance = 0;
        return true;
    }
}

using System.Collections.Generic;

/// <summary>
/// The player's creature; it stays where it falls when it dies.
/// </summary>
public class Character : Creature
{
    public List<Item> inventory = new List<Item>();
}

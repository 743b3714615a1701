/// <summary>
/// A person of the dungeon; atFight is set while it fights.
/// </summary>
public class NPC : Creature
{
    public bool atFight;
}

/// <summary>
/// Enums shared by the game's classes.
/// </summary>
public static class c
{
    public enum Factions { Human, HumanNoFriendly, neutral }

    public enum MapTypes { CATACOMBS, CRYPT, PRISON, TOMB, WATERDUNG, RUINs }
}

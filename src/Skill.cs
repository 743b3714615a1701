/// <summary>
/// A skill of the player, kept in save data.
/// </summary>
[System.Serializable]
public class Skill
{
}

/// <summary>
/// An effect a creature carries; creatures hold the instance they were given.
/// </summary>
[System.Serializable]
public class Buff
{
    public string ID;
}

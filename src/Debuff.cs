/// <summary>
/// A harmful effect.
/// </summary>
[System.Serializable]
public class Debuff : Buff
{
    public Debuff()
    {
    }

    /// <summary>
    /// A new debuff with the values of other, so that it is not the shared one.
    /// </summary>
    public Debuff(Debuff other)
    {
        ID = other.ID;
    }
}

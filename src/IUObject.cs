/// <summary>
/// Marks the behaviours of usable objects.
/// </summary>
public interface IUObject
{
}

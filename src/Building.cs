/// <summary>
/// A building of the town, kept in save data.
/// </summary>
[System.Serializable]
public class Building
{
}

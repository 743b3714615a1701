/// <summary>
/// A location of the world map and whether it has an endless mode.
/// </summary>
[System.Serializable]
public class LocationsClass
{
    public Locations location;
    public bool Endless;
}

/// <summary>
/// Every place a floor can belong to; names starting with "_" are side trips.
/// </summary>
public enum Locations
{
    tutorial,
    catacombs,
    catacombsBoss,
    crypt,
    prison,
    prisonBoss,
    tomb,
    waterDung,
    waterDungBoss,
    ruins,
    _shop,
    _ambush,
    _treasury
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The world map's locations and the one chosen.
/// </summary>
public class WorldManager : MonoBehaviour
{
    public List<LocationsClass> locationsList = new List<LocationsClass>();
    public int locationIndex;
}

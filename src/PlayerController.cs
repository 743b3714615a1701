using UnityEngine;

/// <summary>
/// Marks the player's object.
/// </summary>
public class PlayerController : MonoBehaviour
{
}

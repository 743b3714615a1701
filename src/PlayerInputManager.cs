using UnityEngine;

/// <summary>
/// Reads the player's input settings.
/// </summary>
public class PlayerInputManager : MonoBehaviour
{
}

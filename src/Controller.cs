using UnityEngine;

/// <summary>
/// Moves and turns a creature's body.
/// </summary>
public class Controller : MonoBehaviour
{
    /// <summary>
    /// Turns the sprite to face direction: facing left flips it.
    /// </summary>
    public void Rotate(Vector2 direction, bool smooth)
    {
        GetComponentInChildren<SpriteRenderer>().flipX = direction.x < 0;
    }
}

using UnityEngine;

/// <summary>
/// Plays the game's sound effects.
/// </summary>
public class SFXController : MonoBehaviour
{
    public void PlaySFX(AudioClip clip, Vector3 position)
    {
        AudioSource.PlayClipAtPoint(clip, position);
    }

    /// <summary>
    /// Plays an interface sound at the listener.
    /// </summary>
    public void PlaySFX(AudioClip clip)
    {
        AudioSource.PlayClipAtPoint(clip, transform.position);
    }
}

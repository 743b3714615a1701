using UnityEngine;

/// <summary>
/// Plays the dungeon or the boss music through the AudioSource beside it.
/// </summary>
public class MusicController : MonoBehaviour
{
    public enum MUSIC_STATE { DUNGEON, BOSS }
    public MUSIC_STATE state;
    public AudioClip dungeonMusic, bossMusic;

    public void ChangeState(MUSIC_STATE newState)
    {
        state = newState;
        AudioSource source = GetComponent<AudioSource>();
        source.clip = state == MUSIC_STATE.BOSS ? bossMusic : dungeonMusic;
        source.Play();
    }
}

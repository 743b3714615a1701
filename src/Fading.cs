using UnityEngine.SceneManagement;

/// <summary>
/// Moves the game to another scene.
/// </summary>
public static class Fading
{
    /// <summary>
    /// Loads scene; newLocation tells that the scene is in another location.
    /// </summary>
    public static void LoadScene(string scene, bool newLocation)
    {
        SceneManager.LoadScene(scene);
    }
}

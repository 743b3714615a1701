// Stand-in for Unity's scene loading (UnityEngine.SceneManagement): nothing is loaded, the scene
// asked for is recorded.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The last scene asked for; Engine.Reset clears it.</summary>
        public static string requestedScene { get; internal set; }

        public static void LoadScene(string sceneName)
        {
            requestedScene = sceneName;
        }
    }
}

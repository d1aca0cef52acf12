// Stand-in for the Unity engine: the active scene's name and loading another, which clears every object not kept by DontDestroyOnLoad.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static Scene activeScene;

        public static Scene GetActiveScene() => activeScene;

        /// <summary>The host then builds the new scene's objects.</summary>
        public static void LoadScene(string sceneName)
        {
            activeScene.name = sceneName;
            GameObject.live.Where(gameObject => !gameObject.kept).ToList().ForEach(Object.Destroy);
        }
    }
}

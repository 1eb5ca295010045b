// Stand-in for the game engine's scene module: loads the scenes that the host registered
// (Engine.AddScene) at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.Request(sceneName);

        /// <summary>The scene loads at the end of the frame; null for a name that no scene holds.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
            => Engine.Request(sceneName) ? Engine.pendingOperation = new AsyncOperation() : null;

        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}

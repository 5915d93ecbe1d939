// Part of the plain stand-in for the Unity engine: scene loading through the host's SceneBuilder.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = Engine.sceneName }; }

        /// <summary>The scene loads at the start of the next frame (Engine.Step).</summary>
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
            int loads = Engine.sceneLoads;
            return new AsyncOperation { done = () => Engine.sceneLoads > loads };
        }
    }
}

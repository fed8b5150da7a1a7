// Stand-in for the Unity engine: SceneManager (loads from the scene list the host registers, at the end of the frame).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Host.RequestLoad(Host.scenes.FindIndex(s => s.name == sceneName), sceneName);
        public static void LoadScene(int sceneBuildIndex) => Host.RequestLoad(sceneBuildIndex, "#" + sceneBuildIndex);
        public static Scene GetActiveScene() => new Scene { name = Host.activeScene };
    }
}

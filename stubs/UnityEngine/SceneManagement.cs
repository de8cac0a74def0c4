// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene): one scene, named by the host.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static string activeSceneName = "";

        public static Scene GetActiveScene()
        {
            return new Scene { name = activeSceneName };
        }
    }
}

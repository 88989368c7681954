// Stand-in for Unity's UnityEngine.SceneManagement: the game has one scene, built by the host; only its name is asked.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        private readonly string sceneName;

        internal Scene(string name)
        {
            sceneName = name;
        }

        public string name
        {
            get { return sceneName; }
        }
    }

    public static class SceneManager
    {
        // The host may name its scene; "Main" otherwise.
        public static string ActiveSceneName = "Main";

        public static Scene GetActiveScene()
        {
            return new Scene(ActiveSceneName);
        }
    }
}

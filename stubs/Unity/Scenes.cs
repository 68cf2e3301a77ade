// Stands in for Unity's scene management (UnityEngine.SceneManagement): scenes are laid out by
// builders the host registers with EngineLoop; a load takes effect at the end of the frame.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            EngineLoop.RequestScene(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene(EngineLoop.ActiveScene);
        }
    }
}

// Stand-in for UnityEngine.SceneManagement: loads of the scenes registered with EngineLoop.RegisterScene,
// carried out at the end of the current frame.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(int buildIndex, string name)
        {
            this.buildIndex = buildIndex;
            this.name = name;
        }

        public int buildIndex { get; }
        public string name { get; }

        public bool IsValid()
        {
            return buildIndex >= 0;
        }
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            EngineLoop.RequestLoad(sceneBuildIndex);
        }

        public static void LoadScene(string sceneName)
        {
            EngineLoop.RequestLoad(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene(EngineLoop.activeSceneIndex, EngineLoop.SceneName(EngineLoop.activeSceneIndex));
        }
    }
}

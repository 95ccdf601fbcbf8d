using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>
    /// Unity's part: registers the two scenes, loads the main menu and runs the frames.
    /// </summary>
    public static class HostGame
    {
        public const int Width = 1242;
        public const int Height = 2688;
        public const string MainSceneName = "MainUI";
        public const string GameSceneName = "Game";

        public static void Start()
        {
            Screen.SetResolution(Width, Height, false);
            EngineLoop.RegisterScene((int)ESceneNum.Main, MainSceneName, MainScene.Build);
            EngineLoop.RegisterScene((int)ESceneNum.Game, GameSceneName, GameScene.Build);
            SceneManager.LoadScene(MainSceneName);
            EngineLoop.Frame();
            EngineLoop.Frame();
        }

        /// <summary>Quits the game as closing the app would; saved data stays in the prefs file.</summary>
        public static void Quit()
        {
            EngineLoop.Reset();
        }
    }
}

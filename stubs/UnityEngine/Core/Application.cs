// Stand-in for Unity's Application: an Android device. persistentDataPath is the host's Engine.DataPath;
// Quit only asks the host to quit (Engine.QuitRequested); OpenURL writes the address to the log.
using System;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath
        {
            get { return Host.Engine.DataPath; }
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static string version { get; set; } = "1.0";

        public static string identifier { get; set; } = "com.game.heroes";

        public static int targetFrameRate { get; set; } = -1;

        public static void Quit()
        {
            Host.Engine.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            CoreLog.Info("Application.OpenURL " + url);
        }

        // Single-scene game: loading a level by name only logs it.
        [Obsolete]
        public static void LoadLevel(string name)
        {
            CoreLog.Info("Application.LoadLevel " + name + " (single scene: ignored)");
        }
    }
}

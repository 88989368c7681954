// The host's side of the engine stand-in (no Unity counterpart): start/ and the tests drive the frame loop,
// the keys, quitting and resetting through UnityEngine.Host.Engine.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.Host
{
    public static class Engine
    {
        static string dataPath;
        static string resourcesPath;

        // Application.persistentDataPath (PlayerPrefs live there). Default: a folder under the user's local app data.
        public static string DataPath
        {
            get
            {
                if (dataPath == null)
                {
                    string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
                    if (string.IsNullOrEmpty(local))
                    {
                        local = Path.GetTempPath();
                    }
                    dataPath = Path.Combine(local, "HeroesGame");
                }
                return dataPath;
            }
            set
            {
                dataPath = value;
                PlayerPrefs.ClearCache();
            }
        }

        // The folder Resources.Load reads. Default: "Resources" beside the program.
        public static string ResourcesPath
        {
            get { return resourcesPath ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
            set
            {
                resourcesPath = value;
                AssetLoader.Clear();
            }
        }

        // True once Application.Quit was called.
        public static bool QuitRequested { get; set; }

        // Exceptions thrown by the game's messages, coroutines and events so far (each is logged to stderr).
        public static int ExceptionCount
        {
            get { return CoreLog.exceptionCount; }
        }

        // Other stand-ins in this assembly (tweens, containers...) forget their static state here; subscribe
        // from a static constructor. Run by Reset after the scene is gone.
        internal static event Action Resetting;

        // The live root objects in creation / sibling order.
        public static IEnumerable<GameObject> Roots
        {
            get { return SceneRegistry.Roots; }
        }

        // One frame: clocks, keys, Start for new behaviours, FixedUpdate, Update, coroutines, animations,
        // LateUpdate, end-of-frame coroutines, pending destroys.
        public static void Frame(float deltaTime)
        {
            SceneRegistry.Frame(deltaTime);
        }

        // The key is down (GetKeyDown) during the next frame only.
        public static void PressKey(KeyCode key)
        {
            Input.Press(key);
        }

        // A tap at a screen point, as Input reports it: the left mouse button down during the next frame.
        public static void Tap(Vector3 screenPoint)
        {
            Input.mousePosition = screenPoint;
            Input.Press(KeyCode.Mouse0);
        }

        // As the device quits: OnApplicationPause(true), then OnApplicationQuit, to every live enabled
        // behaviour; PlayerPrefs saved; then every object destroyed (OnDisable, OnDestroy).
        public static void Quit()
        {
            SceneRegistry.Quit();
        }

        // Forgets everything without running the game's messages: objects, coroutines, time, keys, the
        // PlayerPrefs cache, loaded assets and cached reflection, so a test can build a fresh scene.
        public static void Reset()
        {
            SceneRegistry.Reset();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.ClearCache();
            AssetLoader.Clear();
            Messages.Clear();
            SerializedFields.Clear();
            QuitRequested = false;
            CoreLog.exceptionCount = 0;
            EventSystems.EventSystem.ResetAll();
            if (Resetting != null)
            {
                Resetting();
            }
        }
    }
}

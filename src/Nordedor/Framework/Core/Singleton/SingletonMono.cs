/*
 * Lazily provides one instance per component type T that survives scene loads. Instance first
 * reuses any object of type T already in the scene; otherwise it creates a new GameObject carrying
 * T. Either way it marks the instance DontDestroyOnLoad. Once an instance quits or is destroyed, a
 * static flag makes Instance warn and return null from then on.
 */
using UnityEngine;
using Nordedor.Framework.Core.Logging;

namespace Nordedor.Framework.Core.Singleton
{
    public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
    {
        /// <summary>
        /// Static fields exist once per closed type T, so each singleton type has its own flag,
        /// lock and instance.
        /// </summary>
        private static bool m_ShuttingDown = false;
        private static object m_Lock = new object();
        private static T singleton;

        public static bool IsInstanceValid()
        {
            return singleton != null;
        }

        private void Reset()
        {
            // Unity calls Reset when the component is added in the editor; this names the object
            // after T.
            gameObject.name = typeof(T).Name;
        }

        public static T Instance {
            get {
                if (m_ShuttingDown) {
                    Debug.LogWarning("[Singleton] Instance '" + typeof(T) +
                        "' already destroyed. Returning null.");
                    return null;
                }

                lock (m_Lock) {
                    if (singleton == null) {
                        // Search for existing instance.
                        singleton = (T)FindObjectOfType(typeof(T));
                        // Create new instance if one doesn't already exist.
                        if (singleton == null) {
                            // Need to create a new GameObject to attach the singleton to.
                            var singletonObject = new GameObject();
                            singleton = singletonObject.AddComponent<T>();
                            singletonObject.name = typeof(T).ToString() + " (Singleton)";
                        }
                        // Should not be allowed to destoryed
                        DontDestroyOnLoad(singleton);
                    }
                    return singleton;
                }
            }
        }

        void OnApplicationQuit() {
            m_ShuttingDown = true;
        }


        void OnDestroy() {
            // The flag is never cleared, so after this every Instance access for T returns null.
            m_ShuttingDown = true;
        }
    }
}

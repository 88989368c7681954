// Stand-in for Sound Manager Pro's (antilunchbox) MonoBehaviour singleton base, antilunchbox.Singleton<T>:
// Instance is the live T in the scene (FindObjectOfType), or, when there is none, a new GameObject named
// after T carrying a new T. The game also reaches its data loader (HeroesScriptableObjectsLoader) this way.
using UnityEngine;

namespace antilunchbox
{
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    if (instance == null)
                    {
                        instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                return instance;
            }
        }
    }
}

/*
 * Keeps its GameObject across scene loads; _Instance holds the most recently awakened instance,
 * because each Awake overwrites it.
 */
namespace Assets.NordeDor.Unity.Framework.MonoBehaviours {
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.Events;
    using global::Nordedor.Framework.Scrolling;

    public class ScenePersistenObject : MonoBehaviour {
        public static ScenePersistenObject _Instance;
        void Awake () {
            DontDestroyOnLoad (gameObject);
            _Instance = this;
        }
    }
    
}

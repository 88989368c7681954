/*
 * Inspector-serialisable link to a GameObject; Call invokes Callback on its ICallbackReciever and
 * does nothing when the object or the component is missing.
 */
namespace Assets.NordeDor.Unity.Framework.MonoBehaviours {
   using System;
   using UnityEngine;
   using UnityEngine.UI;
   using UnityEngine.EventSystems;
   using global::NordeDor.Framework.Callbacks;

   [Serializable]
    public class MonoCallback  {
        public GameObject _GameObject;

        public void Call () {
            if ( _GameObject != null && _GameObject.GetComponent<ICallbackReciever> () != null ) {
                _GameObject.GetComponent<ICallbackReciever> ().Callback ();
            }
        }
    }
    
}

/*
 * Keeps a mutable state object that raises its own OnStateChanged, and saves it as JSON to
 * PlayerPrefs under DataKey. Init loads the stored JSON or clones _BaseValue, then subscribes
 * ValueOnOnStateChanged so any change inside the state object is logged and saved at once.
 * Assigning Value moves that subscription to the new object and saves.
 */
using System;
using Nordedor.Framework.ScriptableAssets.SerializedModels;
using UnityEngine;

namespace Nordedor.Framework.ScriptableAssets
{ 
    public class PersistentStateScriptableObject<T> : ScriptableObject where T:IPersistentState
    {
        public string DataKey;
        public T _BaseValue;
        [SerializeField]
        [Nordedor.Framework.Core.EditorAtributes.DisableInInspector]
        private T _value;
        public T Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Unhooking the old object stops its later changes from overwriting the data now
                // owned by the new one.
                if (_value != null) _value.OnStateChanged -= ValueOnOnStateChanged;
                _value = value;
                if (_value != null) _value.OnStateChanged += ValueOnOnStateChanged;
                Save();
            }
        }

        void Awake()
        {
            Init();
        }

        protected virtual void Init()
        {
            if (!Load())
            {
                // Works on a clone rather than on _BaseValue itself, so for a StringWrapper a
                // later String change leaves the default untouched.
                _value = (T)_BaseValue.Clone();
            }
            Value.OnStateChanged += ValueOnOnStateChanged;
        }

        void OnEnable()
        {
            Init();
        }

        private void ValueOnOnStateChanged(object sender, PersistentStateChangedEventArgs persistentStateChangedEventArgs)
        {
            Debug.Log("change "+ sender + persistentStateChangedEventArgs.ChangedFrom +" "+persistentStateChangedEventArgs.ChangedTo);
            Save();
        }

        public bool Load()
        {
            // Reads PlayerPrefs directly, with no overridable service; a missing key or malformed
            // JSON returns false and Init then clones _BaseValue.
            if (PlayerPrefs.HasKey(DataKey))
            {
                var data = PlayerPrefs.GetString(DataKey);
                try
                {
                    _value = JsonUtility.FromJson<T>(data);
                    return true;
                }
                catch (Exception e)
                {
                    Debug.LogError("Cannot parse from " + DataKey + " Stack : " + e);
                    return false;
                }
            }
            return false;
        }

        public bool Save()
        {
            string value;
            try
            {
                value = JsonUtility.ToJson(_value);
            }
            catch (Exception e)
            {
                Debug.LogError("Cannot parse to " + DataKey + " Stack : " + e);
                return false;
            }

            if (value != null)
            {
                PlayerPrefs.SetString(DataKey, value);
                return true;
            }
            return false;
        }

    } 
}

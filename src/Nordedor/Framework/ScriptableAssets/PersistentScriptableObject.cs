/*
 * Keeps a struct value in a ScriptableObject and mirrors it to a string store under DataKey. Init,
 * run from both Awake and OnEnable, loads the stored string or falls back to _BaseValue; every
 * Value assignment saves and then raises OnStateChanged. Types that IsSimpleType accepts go
 * through their TypeDescriptor converter as plain text, all others through JsonUtility. The store
 * is the assigned persistentService or, when none is assigned, a PlayerPrefsPersistenceService.
 */
using System;
using System.ComponentModel;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Persistence;
using Nordedor.Framework.ScriptableAssets.SerializedModels;
using UnityEngine;

namespace Nordedor.Framework.ScriptableAssets
{
    public abstract class PersistentScriptableObject<T> : ScriptableObject where T : struct 
    {
        public string DataKey;
        public T _BaseValue;

        [Header("Overidable service")]
        public bool OverriddePersistenceService;
        [SerializeField]
        [Tooltip("When service left empty value is persisted to default player prefs.")]
        [ConditionalHide("OverriddePersistenceService", true)]
        private ScriptablePersistentService persistentService;

        [SerializeField]
        [DisableInInspector]
        private T _value;
        public T Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Save runs before the event, so handlers see the new value already stored;
                // assigning an equal value still saves and raises the event, with both values
                // boxed.
                var from = _value;
                _value = value;
                Save();
                OnStateChanged(this, new PersistentStateChangedEventArgs{ChangedFrom = from, ChangedTo = _value});
            }
        }

        /// <summary>
        /// Starts with an empty delegate so the setter can invoke it without a null check.
        /// </summary>
        public event EventHandler<PersistentStateChangedEventArgs> OnStateChanged = delegate { };

        void Awake()
        {
            Init();
        }

        /// <summary>
        /// _value keeps what Load wrote only when Load succeeds; a missing key or unparsable text
        /// resets it to _BaseValue.
        /// </summary>
        protected virtual void Init()
        {
            if (!Load())
            {
                _value = _BaseValue;
            }
        }


        /// <summary>
        /// Re-runs Init on each enable, so any in-memory _value is replaced by the stored one, or
        /// by _BaseValue, every time.
        /// </summary>
        void OnEnable()
        {
            Init();
        }

        public bool Load()
        {
            if (Service.HasKey(DataKey))
            {
                var data = Service.GetString(DataKey);
                if (typeof(T).IsSimpleType())
                {
                    try
                    {
                        // A null result counts as a failed load and leaves _value as it was;
                        // converter exceptions are logged and also return false, so Init falls
                        // back to _BaseValue.
                        var value = TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(data);
                        if (value != null)
                        {
                            _value = (T)value;
                            return true;
                        }
                        return false;
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("Cannot parse from " + DataKey + " Stack: " + e);
                        return false;
                    }
                }

                else
                {
                    try
                    {
                        // JsonUtility throws on malformed JSON; that is caught and reported as a
                        // failed load.
                        _value = JsonUtility.FromJson<T>(data);
                        return true;
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("Cannot parse from " + DataKey + " Stack : " + e);
                        return false;
                    }
                }
            }
            return false;
        }

        public bool Save()
        {
            string value;
            

            if (typeof(T).IsSimpleType())
            {
                try
                {
                    // Both this and ConvertFromString in Load use the current culture, so the
                    // stored text follows that culture's number format.
                    value = TypeDescriptor.GetConverter(typeof(T)).ConvertToString(_value);
                }
                catch (NotSupportedException e)
                {
                    Debug.LogError("Cannot parse to" + DataKey + " Stack: " + e);
                    return false;
                }
            }

            else
            {
                try
                {
                    value = JsonUtility.ToJson(_value);
                }
                catch (Exception e)
                {
                    Debug.LogError("Cannot parse to " + DataKey + " Stack : " + e);
                    return false;
                }
            }

            // Writes only when a string was produced; false tells the caller nothing was stored.
            if (value != null)
            {
                Service.SetString(DataKey, value);
                return true;
            }

            return false;
        }

        private IPersistentService Service
        {
            get
            {
                IPersistentService service = persistentService;
                // With no service assigned, a new PlayerPrefsPersistenceService is created on
                // every access to this property.
                return service ?? new PlayerPrefsPersistenceService();
            }
        }

        
    }
}

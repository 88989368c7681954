/*
 * Saves objects as JSON strings under a string key and reads them back, optionally passing the
 * string through Crypto with that same key. PersistentPrefs works directly against PlayerPrefs and
 * delivers loaded data through a callback. PersistentMonoBehaviour takes its data from OnSave,
 * stores it through a swappable IPersistentService and passes loaded data to OnLoaded. Both report
 * success as a bool and log an error instead of throwing when serializing, encrypting or parsing
 * fails. A subclass calls Load itself, while Save also runs when the app quits and when it is
 * paused.
 */
using System;
using UnityEngine;
using Nordedor.Framework.Core.Encryption;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Core.Logging;

namespace Nordedor.Framework.Core.Persistence
{
    public static class PersistentPrefs
    {
        public static bool Load<T>(string key, Action<T> onLoaded, bool encrypt = false)
        {
            // A missing key returns false without calling onLoaded, so the caller's defaults stay
            // in place.
            if (!PlayerPrefs.HasKey(key))
            {
                return false;
            }
            var s = PlayerPrefs.GetString(key);
            try
            {
                // The storage key is also the Crypto key, so data saved with encrypt set must be
                // loaded with encrypt set.
                var dto = JsonUtility.FromJson<T>(encrypt ? Crypto.Decrypt(s, key) : s);
                onLoaded(dto);
                return true;
            }
            catch (Exception e)
            {
                Debug.LogError($"Cannot parse from " + s + " Stack : " + e);
            }
            return false;
        }

        public static bool Save<T>(string key, T data, bool encrypt = false)
        {
            try
            {
                var s = JsonUtility.ToJson(data);
                PlayerPrefs.SetString(key, encrypt ? Crypto.Encrypt(s, key) : s);
                return true;
            }
            catch (Exception e)
            {
                Debug.LogError($"Cannot parse to " + key + " Stack : " + e);
            }

            return false;
        }
    }

    public class PlayerPrefsPersistenceService : IPersistentService
    {
        public string GetString(string key)
        {
            return PlayerPrefs.GetString(key);
        }

        public void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public bool HasKey(string uniqueDataKey)
        {
            return PlayerPrefs.HasKey(uniqueDataKey);
        }
    }

    /// <summary>
    /// This is a ScriptableObject base, so a storage backend can be assigned in the inspector as an
    /// asset.
    /// </summary>
    public abstract class ScriptablePersistentService : ScriptableObject, IPersistentService
    {
        public abstract string GetString(string key);
        public abstract void SetString(string key, string value);
        public abstract bool HasKey(string uniqueDataKey);
    }

    /// <summary>
    /// MonoBehaviour class can be saved to player prefs and load from thier
    /// </summary>
    public abstract class PersistentMonoBehaviour<T> : MonoBehaviour
    {
        [HeaderAttribute("Persistence Settings")]
        [ConditionalHide("_Persistent", true)] 
        public bool Encrypt = true;

        public bool _Persistent;
        [ConditionalHide("_Persistent", true)] public string _UniqueDataKey;

        [HeaderAttribute("Overidable service")]
        [ConditionalHide("_Persistent", true)]
        [SerializeField]
        [Tooltip("When service left empty value is persisted to default player prefs.")]
        private ScriptablePersistentService persistentService;

        /// <summary>
        /// With no asset assigned, each access builds a new PlayerPrefs-backed service; that
        /// service keeps no state of its own.
        /// </summary>
        private IPersistentService Service => (IPersistentService)persistentService ?? new PlayerPrefsPersistenceService();

        /// <summary>
        /// When data is loaded from player prefs
        /// </summary>
        protected abstract void OnLoaded(T loadeData);

        /// <summary>
        /// When data is saved, and save it to Player Prefs
        /// </summary>
        /// <returns>Having data to save</returns>
        protected abstract T OnSave();

        /// <summary>
        /// Load data from Player Prefs
        /// </summary>
        protected bool Load()
        {
            // When _Persistent is off, both Load and Save do nothing and return false.
            if (!_Persistent)
            {
                return false;
            }
            if (!Service.HasKey(_UniqueDataKey))
            {
                return false;
            }
            var s = Service.GetString(_UniqueDataKey);
            try
            {
                // Encrypt must match its value at save time, because this flag alone decides
                // whether Decrypt runs on the stored string.
                var dto = JsonUtility.FromJson<T>(Encrypt ? Crypto.Decrypt(s, _UniqueDataKey) : s);
                OnLoaded(dto);
                return true;
            }
            catch (Exception e)
            {
                Debug.LogError($"Cannot parse from " + _UniqueDataKey + " Stack : " + e);
            }
            return false;
        }

        /// <summary>
        /// Save data to player prefs
        /// </summary>
        protected bool Save()
        {
            if (!_Persistent)
            {
                return false;
            }
            try
            {
                var dto = OnSave();
                // A null from OnSave means there is nothing to save: the stored value is left
                // unchanged and the method returns false.
                if(dto == null)
                {
                    return false;
                }
                var s = JsonUtility.ToJson(dto);
                Service.SetString(_UniqueDataKey, Encrypt ? Crypto.Encrypt(s, _UniqueDataKey): s);
                return true;
            }
            catch (Exception e)
            {
                Debug.LogError($"Cannot parse to " + _UniqueDataKey + " Stack : " + e);
            }

            return false;
        }

        /// <summary>
        /// A subclass that overrides these hooks must call the base version, or the automatic save
        /// is lost.
        /// </summary>
        protected virtual void OnApplicationQuit()
        {
            Save();
        }

        protected virtual void OnApplicationPause(bool pauseStatus)
        {
            // Saving happens only when the app pauses; resuming, with pauseStatus false, does
            // nothing.
            if (pauseStatus)
            {
                Save();
            }
        }
    }
}

/*
 * Stores objects in PlayerPrefs as JSON produced by Unity's JsonUtility, under string keys. Get
 * parses whatever is stored, and GetOrNull returns default(T) when the key is absent or parsing
 * throws. Exists and Delete pass straight through to PlayerPrefs.
 */
using System;
using UnityEngine;

namespace Assets.NordeDor.Unity.Framework.Utils
{
    public static class SimpleJsonLocalStorage
    {
        public static void Set(string key, object value)
        {
            PlayerPrefs.SetString(key, JsonUtility.ToJson(value));
        }

        public static T Get<T>(string key)
        {
            return JsonUtility.FromJson<T>(PlayerPrefs.GetString(key));
        }

        public static T GetOrNull<T>(string key)
        {
            try
            {
                if (PlayerPrefs.HasKey(key))
                    return JsonUtility.FromJson<T>(PlayerPrefs.GetString(key));

                return default(T);
            }
            catch (Exception e)
            {
                return default(T);
            }
        }

        public static bool Exists(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        public static void Delete(string key)
        {
            PlayerPrefs.DeleteKey(key);
        }
    }
}

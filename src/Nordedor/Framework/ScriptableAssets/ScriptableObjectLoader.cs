/*
 * Runtime registry of ScriptableObject assets assigned in the inspector, reachable through the
 * static Instance. Awake indexes them by asset name and keeps the loader across scene loads;
 * Get<T> looks up by name and GetAll<T> filters the array by type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace Nordedor.Framework.ScriptableAssets
{
    public class ScriptableObjectLoader : MonoBehaviour
    {
        private readonly Dictionary<string, ScriptableObject> Objects = new Dictionary<string, ScriptableObject>(); 

        public static ScriptableObjectLoader Instance;
        public ScriptableObject[] RuntimeScriptableObjects;

        void Awake()
        {
            foreach (var scriptableObject in RuntimeScriptableObjects)
            {
                // Dictionary.Add throws on a repeated name, so every asset in
                // RuntimeScriptableObjects needs a distinct name.
                Objects.Add(scriptableObject.name, scriptableObject);
            }
            // The newest loader wins: an earlier Instance has its whole GameObject destroyed.
            if (Instance != null && Instance != this)
            {
                Destroy(Instance.gameObject);
            }
            Instance = this;
            DontDestroyOnLoad(this);
        }

        public List<T> GetAll<T>()
        {
            return this.RuntimeScriptableObjects.OfType<T>().ToList();
        }

        public T Get<T>(string name) where T:ScriptableObject
        {
            if (Objects.ContainsKey(name))
            {
                // A stored object of another type makes this cast throw InvalidCastException.
                return (T)Objects[name];
            }
            throw new Exception(name + " Scriptable object not found in runtime DB");

        }

        
    } 
}

// Stand-in for Unity's ScriptableObject: a data object outside the scene. CreateInstance, a Resources
// load and Instantiate send it Awake and OnEnable (after its fields are set), as Unity does.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = NewUninitialized(type);
            SceneRegistry.OnScriptableObjectReady(so);
            return so;
        }

        // Constructed without messages: the caller fills the fields, then calls SceneRegistry.OnScriptableObjectReady.
        internal static ScriptableObject NewUninitialized(Type type)
        {
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }
    }
}

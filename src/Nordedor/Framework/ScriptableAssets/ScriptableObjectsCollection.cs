/*
 * Non-generic serializable wrapper holding a list of ScriptableObject references.
 */
using System;
using UnityEngine;

namespace Nordedor.Framework.ScriptableAssets
{
    [Serializable]
    public class ScriptableObjectsCollection : SerializableCollection<ScriptableObject>
    {

    } 
}

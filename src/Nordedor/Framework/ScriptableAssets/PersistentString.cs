/*
 * String state asset: Value.String holds the text, and each assignment to it is saved to
 * PlayerPrefs as JSON.
 */
using Nordedor.Framework.ScriptableAssets.SerializedModels;
using UnityEngine;

namespace Nordedor.Framework.ScriptableAssets
{
    [CreateAssetMenu(fileName = "PersistentString", menuName = "Persistent Object/String")]
    public class PersistentString : PersistentStateScriptableObject<StringWrapper>
    {
       
    }
}

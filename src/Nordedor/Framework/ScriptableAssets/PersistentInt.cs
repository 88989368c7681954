/*
 * Int asset that persists its value under DataKey through PersistentScriptableObject.
 */
using UnityEngine;

namespace Nordedor.Framework.ScriptableAssets
{
    [CreateAssetMenu(fileName = "IntPersistValue", menuName = "Persistent Object/Int")]
    public class PersistentInt : PersistentScriptableObject<int>
    {

        
    }
}

/*
 * Float asset that persists its value under DataKey through PersistentScriptableObject.
 */
using UnityEngine;

namespace Nordedor.Framework.ScriptableAssets
{
    [CreateAssetMenu(fileName = "FloatPersistValue", menuName = "Persistent Object/Float")]
    public class PerzistentFloat : PersistentScriptableObject<float>
    {

        
    }
}

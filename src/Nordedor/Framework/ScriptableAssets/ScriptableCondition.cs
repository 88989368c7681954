/*
 * Base asset for checks that subclasses answer through IsConditionMet.
 */
using UnityEngine;

namespace Nordedor.Framework.ScriptableAssets
{
    public abstract class ScriptableCondition : ScriptableObject
    {
        public abstract bool IsConditionMet();
    }
}

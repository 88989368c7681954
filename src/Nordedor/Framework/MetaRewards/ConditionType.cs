/*
 * Reward condition kinds; Independent shares And's value of 0.
 */
using UnityEngine;

namespace Nordedor.Framework.MetaRewards
{
    public enum ConditionType
    {
        And,
        Or,
        Independent = And
    }
}

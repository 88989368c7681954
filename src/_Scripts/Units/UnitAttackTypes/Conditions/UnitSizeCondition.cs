/*
 * Unit condition that holds only when the target template's UnitSize exactly equals the configured
 * size.
 */
using External_Assets.TBS_Framework.Scripts.Core;
using UnityEngine;

namespace _Scripts.Units.UnitAttackTypes.Conditions
{
    [CreateAssetMenu(menuName = "Heroes/Conditions/UnitSizeCondition", fileName = "UnitSizeCondition")]
    public class UnitSizeCondition : UnitCondition
    {
        public int UnitSize;
        public override bool IsConditionMet(IUnit target)
        {
            return UnitSize == target.Template.UnitSize;
        }
    }
}

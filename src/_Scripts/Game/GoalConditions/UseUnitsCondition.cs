/*
 * Goal condition whose value is how many times one unit card has been used, as recorded by the
 * global GameContext stats tracker.
 */
using System.Linq;
using _Scripts.Boothstrap;
using _Scripts.Units;
using _Scripts.Utils;
using Nordedor.Framework.Core.Singleton;
using Nordedor.Framework.Goals;
using UnityEngine;

namespace _Scripts.Game.GoalConditions
{
    
    [CreateAssetMenu(menuName = "Heroes/Goals/Conditions/UseUnitsCondition", fileName = "UseUnitsCondition")]
    public class UseUnitsCondition : GoalCondition
    {
        public UnitTemplateCard Unit;
        public override int GetGoalConditionValue()
        {
            // Sums Count over every UnitsUsed entry whose CardId matches, so repeated entries add
            // up. No match gives 0.
            return SingletonMono<GameContext>.Instance.StatsTracker.Stats.UnitsUsed
                .Where(x => x.CardId == Unit.Card.Id).Sum(x => x.Count);
        }
        
    }
}

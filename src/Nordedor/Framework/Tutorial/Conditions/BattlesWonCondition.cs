using _Scripts.Boothstrap;
using Nordedor.Framework.Core.Singleton;
using Nordedor.Framework.ScriptableAssets;
using UnityEngine;

namespace Nordedor.Framework.Tutorial.Conditions
{
    [CreateAssetMenu(menuName = "Tutorial/Conditions/BattlesWonCondition", fileName = "BattlesWonCondition")]
    public class BattlesWonCondition : ScriptableCondition
    {
        public int NumberOfBattlesWon;

        public override bool IsConditionMet()
        {
            // Met only on an exact match of battles won, not at or above the count, so it fires
            // at a single point in progress.
            return SingletonMono<GameContext>.Instance.player.BattleProgress.Progress.BattlesWon == NumberOfBattlesWon;
        }
    }
}

using Nordedor.Framework.ScriptableAssets.SerializedModels;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.UI.Popup
{
    /// <summary>
    /// The row placed in the league table after the last rank of a reward range: the ranks it
    /// covers and what they win.
    /// </summary>
    public class RangeRewardRow : MonoBehaviour
    {
        public TextMeshProUGUI Range;
        public LeaderboarRewardsPanel Rewards;

        public void SetRewards(RangeRewardDefinition definition, int index)
        {
            name = "RangeRewardRow" + index;
            Range.text = definition.RangeStart + "-" + definition.RangeEnd;
            Rewards.Create(definition.Rewards.Rewards);
        }
    }
}

/*
 * Item panel that fills each row prefab with one reward type count through the row's own setup.
 */
using Nordedor.Framework.Components.Panels;
using Nordedor.Framework.MetaRewards;
using UnityEngine;

namespace _Scripts.UI.Rewards
{
    public class RewardTypeCountPanel : GenericItemPanel<RewardTypeCount, RewardTypeCountRow>
    {
        public override void SetupPrefab(RewardTypeCount instance, RewardTypeCountRow prefab)
        {
            prefab.SetRewardCount(instance);
        }
    }
}

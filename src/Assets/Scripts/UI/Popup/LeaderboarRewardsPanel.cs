/*
 * Item panel for currency rewards: SetupPrefab passes the CurrencyChange supplied by the base
 * panel to its LeaderboardReward instance through SetReward.
 */
using Nordedor.Framework.Components.Panels;
using Nordedor.Framework.Currencies;
using UnityEngine;

namespace Assets.Scripts.UI.Popup
{
    public class LeaderboarRewardsPanel : GenericItemPanel<CurrencyChange, LeaderboardReward>
    {
        public override void SetupPrefab(CurrencyChange instance, LeaderboardReward prefab)
        {
            prefab.SetReward(instance);
        }
    }
}

/*
 * Abstract base for a reward display: SetReward stores the amount and passes it with the player to
 * the subclass's SetupDetails. Refresh later writes the stored amount into RewardDetail. Callback
 * shows the main panel, and SetNew toggles the optional new-marker panel.
 */
using _Scripts.UI.Rewards;
using NordeDor.Framework.Callbacks;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.MetaCards;
using Nordedor.Framework.MetaRewards.Amounts;
using UnityEngine;

namespace _Scripts.Rewards
{
    /// <summary>
    ///     Base script for reward prefabs
    /// </summary>
    /// <seealso cref="UnityEngine.MonoBehaviour" />
    /// <seealso cref="NordeDor.Framework.Callbacks.ICallbackReciever" />
    public abstract class RewardPrefab:MonoBehaviour,ICallbackReciever
    {
        public RewardDetail RewardDetail;
        public GameObject _MainPanel;
        public GameObject NewPanel;
        private RewardAmount reward;
        public abstract void SetupDetails(RewardAmount reward, _Scripts.Players.PlayerDetails player);

        public void SetReward(RewardAmount reward, _Scripts.Players.PlayerDetails player)
        {
            // Refresh reads this field, so SetReward must run before Refresh.
            this.reward = reward;
            SetupDetails(reward, player);
        }

        public void Callback()
        {
            _MainPanel.Activate();
        }

        public void SetNew(bool isNew)
        {
            // NewPanel is optional; when it is unassigned, the flag is ignored.
            if (NewPanel != null)
                NewPanel.gameObject.SetActive(isNew);
        }

        public void Refresh()
        {
            // An amount of 25, for example, is shown as "+ 25".
            RewardDetail.RefreshValue($"+ {reward.Amount}");
        }
    }
}

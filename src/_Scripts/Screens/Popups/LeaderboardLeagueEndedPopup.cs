/*
 * Shows the player's final leaderboard position and the rewards for it, and makes sure those
 * rewards are granted only once. WithParams looks up the rewards and fills the panel. Claim plays
 * a reward animation, adds each reward to its currency and then closes the popup through Back. If
 * the popup is closed without claiming, Back adds the same rewards quietly. The shared claimed
 * flag stops the second grant.
 */
using System.Linq;
using _Scripts.UI.Rewards;
using Assets.Scripts.UI.Popup;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Helpers;
using Nordedor.Framework.Currencies;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.ScreenManager.Base;
using TMPro;
using UnityEngine;

namespace _Scripts.Screens.Popups
{
    [View(nameof(LeaderboardLeagueEndedPopup), true, false)]
    public class LeaderboardLeagueEndedPopup : BasePopupScreen
    {
        public ArenaLeadearboardRewardsConfig LeaderboardRewards;
        public LeaderboarRewardsPanel         RewardsPanel;
        public TextMeshProUGUI                RankText;

        public Transform targetForGraphics;

        /// <summary>
        /// Set in WithParams from the league config and the player's rank, and read by Back for the
        /// unclaimed case.
        /// </summary>
        private GameCurrencyRewards rewards;
        /// <summary>
        /// Reset to false on every WithParams, so a reused popup can grant again; set to true by
        /// Claim just before it calls Back.
        /// </summary>
        private bool                claimed;

        public override void Back()
        {
            base.Back();

            // Closing without pressing Claim still grants the rewards, just without the
            // fly-to-target graphics.
            if (!claimed && rewards.Rewards.Any())
            {
                rewards.Rewards.ForEach(x => x.Currency.Value += x.Value);
            }
        }

        public LeaderboardLeagueEndedPopup WithParams(int playerLeaderboardRank, int leaderboardRank)
        {
            // All setup runs inside EnsureAfterStartRun, so the text, rewards and panel state are
            // assigned together in that callback.
            EnsureAfterStartRun(() =>
                                {
                                    RankText.text = playerLeaderboardRank.AddOrdinal();
                                    // leaderboardRank picks the league's reward table, and
                                    // playerLeaderboardRank picks the entry whose range contains
                                    // the player's position.
                                    rewards       = LeaderboardRewards.GetRewards(leaderboardRank).GetRewardsInRange(playerLeaderboardRank);
                                    claimed       = false;

                                    // With no rewards for this position the panel is hidden, and
                                    // Back finds nothing to add.
                                    if (rewards.Rewards.Any())
                                    {
                                        RewardsPanel.gameObject.Activate();
                                        RewardsPanel.Create(rewards.Rewards);
                                    }
                                    else {RewardsPanel.gameObject.Deactivate();}
                                });

            return this;
        }

        public void Claim()
        {
            // Iterates the panel's created instances rather than the rewards field, so what is
            // granted is whatever the panel built.
            foreach (var reward in RewardsPanel._Instances)
            {
                var r = reward;
                RewardHelper.SpawnRewardsGraphics(1, reward.RewardIcon.transform.position, targetForGraphics.transform.position, reward.RewardIcon.sprite, null, 0.55f);
                r.Reward.Currency.Value += r.Reward.Value;
            }

            // Must be set before Back, otherwise Back would add every reward a second time.
            claimed = true;
            Back();
        }
    }
}

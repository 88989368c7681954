/*
 * Announces an arena rank change from an ArenaMoveEvent. The heading depends on whether the player
 * moved up, reached a new arena or dropped. Only when a new arena is reached does it load that
 * rank's rewards, spawn a reward prefab for each one and list the cards unlocked at that rank. The
 * rewards list is shared with Back. Back claims each reward through the reward service factory and
 * then returns to MainMenuScreen.
 */
using System.Collections.Generic;
using System.Linq;
using _Scripts.Cards;
using _Scripts.Events;
using _Scripts.Game.Progress;
using _Scripts.Heroes;
using _Scripts.Players;
using _Scripts.Rewards;
using _Scripts.Rewards.Arena;
using _Scripts.Rewards.RewardServices;
using _Scripts.Spells;
using _Scripts.UI.NewArenaPopup;
using _Scripts.Units;
using Assets.Scripts.UI.Popup;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.ScreenManager.Base;
using TMPro;
using UnityEngine;
using Zenject;
using Nordedor.Framework.MetaRewards.Amounts;

namespace _Scripts.Screens.Popups
{
    [View(nameof(NewArenaPopup), true, true)]
    public class NewArenaPopup : BasePopupScreen
    {
        public ArenaHeader ArenaDetails;
        public Transform RewardPanel;
        public UnlocksPanel UnlocksPanel;
        public TextMeshProUGUI MoveLabbel;
        public RewardPrefabService RewardPrefabService;
        public ArenaRankRewardsConfig ArenaRewards;
        public CardRepository cardForUnlock;

        [Inject]
        PlayerDetails player;
        public ScriptableRewardAmountServiceFactory RewardServiceFactory;

        /// <summary>
        /// Null unless the last WithParams reached a new arena, which is what keeps Back from
        /// claiming anything on a rise within an arena or on a drop.
        /// </summary>
        List<RewardAmount> rewards;

        public override void Back()
        {
            base.Back();

            // Each reward gets its own service from the factory, so different reward kinds can be
            // claimed by different services.
            if (rewards != null && rewards.Any())
            {
                foreach (RewardAmount reward in rewards)
                {
                    RewardServiceFactory.GetService(reward).Claim(reward);
                }
            }

            // Closing this popup always navigates to the main menu, whatever screen was open
            // before.
            _screenManager.ShowScreen<MainMenuScreen>();
        }

        public NewArenaPopup WithParams(ArenaMoveEvent rankMove)
        {
            // Clears the unlock cards, reward prefabs and stored rewards from the previous showing
            // before the new move is applied.
            UnlocksPanel.Clear();
            ClearRewards();
            rewards = null;

            // Only a strictly higher rank counts as a rise. For example, Current 3 and MovedTo 4
            // gives 1 and a rise, while equal ranks give 0 and fall through to the "You've Dropped
            // to" branch.
            if (rankMove.MovedTo - rankMove.Current > 0)
            {
                MoveLabbel.text = rankMove.IsNewArena ? "New Arena Reached " : "You've Raised to";

                if (rankMove.IsNewArena)
                {
                    RewardPanel.parent.gameObject.Activate();
                    // Rewards are looked up by the destination rank and kept in the field so Back
                    // can claim them.
                    rewards = ArenaRewards.GetRewards(rankMove.MovedTo);
                    SetRewards(rewards);

                    SetUnlocks(rankMove.MovedTo);
                    RewardPanel.parent.gameObject.Activate();
                    UnlocksPanel.gameObject.Activate();
                }
                else
                {
                    RewardPanel.parent.gameObject.Deactivate();
                    UnlocksPanel.gameObject.Deactivate();
                }

            }
            else
            {
                MoveLabbel.text = "You've Dropped to";
                RewardPanel.parent.gameObject.Deactivate();
                UnlocksPanel.gameObject.Deactivate();
            }

            ArenaDetails.SetArena(rankMove.MovedTo);
            return this;
        }

        private void SetRewards(List<RewardAmount> rewards)
        {
            foreach (var reward in rewards)
            {
                // Each reward gets a fresh instance of the prefab that RewardPrefabService chooses
                // for it, placed under RewardPanel.
                var prefab = Instantiate(RewardPrefabService.GetRewardPrefab(reward));
                prefab.transform.SetParent(RewardPanel);
                prefab.gameObject.Activate();
                // Scale and size are forced after reparenting so every reward tile shows at 1:1
                // scale and 200 by 200.
                prefab.transform.localScale = Vector3.one;
                prefab.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 200);
                prefab.SetReward(reward, player);
            }
        }

        private void ClearRewards()
        {
            // Unity's Destroy takes effect at the end of the frame, so the children can be
            // destroyed while the transform is being iterated.
            foreach (Transform reward in RewardPanel)
            {
                Destroy(reward.gameObject);
            }
        }

        private void SetUnlocks(int rank)
        {
            var Rankcards = cardForUnlock.GetRankUnlocks(rank);

            // A rank with no unlock entry leaves the panel empty after the Clear in WithParams,
            // but the caller still activates it.
            if (Rankcards == null) return;

            // Cards are added in a fixed order of units, then spells, then heroes. Units and
            // spells read through their Card, while heroes use the object's own name, icon and
            // rarity.
            List<Card> unlockCards = new List<Card>();

            unlockCards.AddRange(Rankcards.UnitCards.Select(x => new Card()
            {
                Name    = x.Card.Name,
                Icon    = x.Card.Icon,
                Color   = x.Card.Rarity.Color,
                Type    = CardType.Unit,
            }).ToList());

            unlockCards.AddRange(Rankcards.SpellCards.Select(x => new Card()
            {
                Name = x.Card.Name,
                Icon = x.Card.Icon,
                Color = x.Card.Rarity.Color,
                Type = CardType.Spell
            }).ToList());

            unlockCards.AddRange(Rankcards.HeroCards.Select(x => new Card()
            {
                Name    = x.name,
                Icon    = x.Icon,
                Color   = x.Rarity.Color,
                Type    = CardType.Hero
            }).ToList());

            UnlocksPanel.Create(unlockCards);
        }
    }
}

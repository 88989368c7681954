/*
 * Shows the outcome of a combat: both heroes, the win or lose header, the local player's unit
 * losses, and optionally a chest and rewards. WithParams must be called first, because it
 * immediately resets the reward flag and back callback and hides the chest image. WithChest,
 * WithRewards and OnBackCallback then set their parts, the first two through deferred actions.
 * Closing returns to the screen type given to WithParams, claims the rewards only if WithRewards
 * ran, then runs the callback.
 */
using System;
using System.Linq;
using _Scripts.Cards;
using _Scripts.Game;
using _Scripts.Game.Units;
using _Scripts.Inventory;
using _Scripts.Players;
using _Scripts.UI.Common;
using _Scripts.Units;
using Nordedor.Framework.Components.Panels;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Currencies;
using Nordedor.Framework.Currencies.ScriptableObjects;
using Nordedor.Framework.Economy;
using Nordedor.Framework.MetaRewards.RewardChest;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.ScreenManager.Base;
using Nordedor.Framework.Shop;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using _Scripts.UI.Rewards;

namespace _Scripts.Screens.Popups
{
    [View("CombatFinishedPopup", keepInMemory: true)]
    public class CombatFinishedPopup : BasePopupScreen
    {
        public HeroHeader PlayerPanel;
        public HeroLevelDetails PlayerHeroLevelDetails;
        public InGameCurrencyType HeroExperianceRewardType;   
        public HeroHeader OponentPanel;
        public ArmyPanel Loses;
        public RewardsPanel Rewards;
        public GameObject LosesPanel;
        public Image ChestImage;
        public GameObject HeaderWin;
        public GameObject HeaderLose;

        /// <summary>
        /// Screen type shown again when the popup closes.
        /// </summary>
        private Type backScreen;

        /// <summary>
        /// Set only by WithRewards; it decides whether Back claims the rewards panel's rewards.
        /// </summary>
        private bool isRewarded;

        [Inject]
        private PlayerDetails player;
        private Action onBackCallback;

        private int HealingCost;

        public override void Back()
        {
            base.Back();
            _screenManager.ShowScreen(backScreen);
            // Rewards are claimed on closing, after the back screen is shown.
            if(isRewarded)
                this.Rewards.ClaimRewards();
            onBackCallback?.Invoke();
        }

        public CombatFinishedPopup WithParams(GameResult result, Type backScreen)
        {
            onBackCallback = null;
            isRewarded = false;
            EnsureAfterStartRun(() =>
            {
                SetDetails(result);
            });
            this.backScreen = backScreen;
            // Hidden immediately; only WithChest's deferred action shows it again.
            ChestImage.transform.parent.gameObject.Deactivate();
            return this;
        }

        public CombatFinishedPopup WithChest(RewardChest chest)
        {
            EnsureAfterStartRun(() =>
            {
                ChestImage.transform.parent.gameObject.Activate();
                ChestImage.sprite = chest.Type.Icon;
            });
            return this;
        }

        public CombatFinishedPopup WithRewards(InGameRewards winRewards)
        {
            EnsureAfterStartRun(() =>
            {
                isRewarded = true;
                Rewards.Init(winRewards);
                var exp = winRewards.Rewards.FirstOrDefault(x => x.Type == HeroExperianceRewardType);
                // The experience animation plays only when the rewards include the configured
                // experience currency type and the hero is below max level.
                if (exp != null && !player.PlayerHero.IsMaxLevel)
                {
                    PlayerHeroLevelDetails.AnimateExperianceGain(player.PlayerHero, exp.Value, 0.6f);
                }
            });
            return this;
        }

        public CombatFinishedPopup OnBackCallback(Action onBacCallback)
        {
            this.onBackCallback = onBacCallback;
            return this;
        }

        private void SetDetails(GameResult result)
        {
            // Player number 0 is taken as the local player and the first other result as the
            // opponent; First throws if either is missing.
            var player = result.Result.First(x => x.Player.PlayerNumber == 0);
            var oponent = result.Result.First(x => x.Player.PlayerNumber != 0);
            PlayerHeroLevelDetails.SetHero(player.Player.PlayerHero); 
            PlayerPanel.SetHero(player.Player.PlayerHero,player.Player.PlayerNumber);
            OponentPanel.SetHero(oponent.Player.PlayerHero,oponent.Player.PlayerNumber);
            HeaderWin.SetActive(player.Win);
            HeaderLose.SetActive(!player.Win);
            ProcessLoses(player);
        }

        private void ProcessLoses(PlayerResult player)
        {
            // Only unit stacks flagged with losses are listed; with none, the panel is cleared and
            // hidden instead of showing an empty list.
            var loseStacks = player.UnitState.Where(s => s.HasLoos).Select(x => x as IUnitStack<IUnitTemplate>).ToList();
            if (loseStacks.Any())
            {
                LosesPanel.Activate();
                ((GenericItemPanel<IUnitStack<IUnitTemplate>, UnitTemplateStackDisplay>)Loses).Create(loseStacks);
            }
            else
            {
                Loses.Clear();
                LosesPanel.Deactivate();
            }
        }
    }
}

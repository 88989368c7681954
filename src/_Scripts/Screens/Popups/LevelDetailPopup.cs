/*
 * Shows a campaign level's opponent, its army and the rewards for beating it. It also offers two
 * buttons, Fight and Raid. WithParams stores the level and the two callbacks, and the lock state
 * comes from the unlocked flag and the number of times the level has been completed. Each button
 * asks MonoEnegrySystem.TryToPlay for campaign energy and passes it a callback. That callback
 * closes the popup and hands the stored Level to the matching caller-supplied action.
 */
using System;
using _Scripts.Game.Levels;
using _Scripts.Heroes;
using _Scripts.Players;
using _Scripts.Units;
using _Scripts.UI.Common;
using DG.Tweening;
using Nordedor.Framework.BalanceModifiers;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Serialization;
using Nordedor.Framework.Currencies;
using Nordedor.Framework.EnergySystem;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.ScreenManager.Base;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using _Scripts.UI.Rewards;

namespace _Scripts.Screens.Popups
{
    [View("LevelDetailPopup")]
    public class LevelDetailPopup : BasePopupScreen
    {
        /// <summary>
        /// Assigned inside the deferred WithParams setup and read later by SetDetails and by both
        /// click handlers.
        /// </summary>
        private Level Level;

        public HeroHeader OponentPanel;
        public ArmyPanel  OponentArmy;
        public RewardsPanel Rewards;
        public Button     FightButton;
        public Button     RaidButton;
        public TextMeshProUGUI RaidButtonCaption;

        public TextMeshProUGUI HeroArmyPower;

        [Inject]
        PlayerDetails player;

        /// <summary>
        /// Replaced on each WithParams call, so only the most recent caller receives the click.
        /// </summary>
        public event Action<Level> OnFightLevelClick, OnRaidLevelClick;


        public override void Back()
        {
            base.Back();
            // Only the fight handler is dropped on close, and the raid handler stays until the
            // next WithParams replaces it.
            OnFightLevelClick = null;
        }

        public LevelDetailPopup WithParams(Level            level,
                                           Action<Level>    onFightClick,
                                           Action<Level>    onRaidClick,
                                           bool   unlocked, int completed)
        {
            // Level, details and callbacks are set together in the deferred block, so SetDetails
            // always sees the new Level.
            EnsureAfterStartRun(() =>
                                {
                                    Level              = level;
                                    SetDetails(completed);
                                    OnFightLevelClick  = onFightClick;
                                    OnRaidLevelClick   = onRaidClick;
                                });

            // Applied immediately, outside the deferred block, so the fight lock updates even
            // before the setup callback runs.
            FightButton.interactable = unlocked;
            
            return this;
        }
        
        private void SetDetails(int completed)
        {
            OponentPanel.SetHero(Level.Definition.Oponent, 0);
            OponentArmy.Create(Level.Definition.Oponent.Units.Army);

            // A level never completed shows FirstWinRewards, and any completed count above zero
            // shows WinRewards.
            Rewards.Init(completed > 0 ? Level.Definition.WinRewards : Level.Definition.FirstWinRewards);

            // Raid needs three completions. For example, completed = 1 gives the caption "Complete
            // 2 more time to unlock Raid" with the button disabled, and completed = 3 enables it.
            if (completed < 3)
            {
                RaidButton.interactable = false;
                RaidButtonCaption.text = $"Complete {3-completed} more time to unlock Raid";
            }
            else
            {
                RaidButton.interactable = true;
                RaidButtonCaption.text = $"Raid";
            }
        }

        public void FightClick()
        {
            // Fight requests 1 campaign energy, and the popup closes before the fight callback
            // runs with the current Level.
            MonoEnegrySystem.TryToPlay(EnergySystemType.Campaing, 1, () =>
                                                                     {
                                                                         _screenManager.ClosePopup<LevelDetailPopup>();
                                                                         OnFightLevelClick?.Invoke(Level);
                                                                     });
        }

        public void RaidLevelClick()
        {
            // Raid requests 2 energy, twice the cost of Fight, and then closes and invokes the
            // raid callback in the same order as FightClick.
            MonoEnegrySystem.TryToPlay(EnergySystemType.Campaing, 2, () =>
                                                                     {
                                                                         _screenManager.ClosePopup<LevelDetailPopup>();
                                                                         OnRaidLevelClick?.Invoke(Level);
                                                                     });

        }
    }
}

/*
 * A persistent chest whose fill value grows with the units the player kills, shown only once
 * enough battles have been fought. Value is saved on every set and is loaded in Awake for unlocked
 * players only. Start calls Init, which hooks the fight-result event. When the player is unlocked,
 * Init also wires the fill bar's claim, click and expiry events and draws the bar; otherwise it
 * deactivates the object. After each fight, OnGameFinished retries Init if needed and adds the
 * kill score until the bar is full. Claiming opens the chest reward popup, clicking shows a reward
 * tooltip, and expiry resets the value to zero.
 */
using System;
using System.Linq;
using _Scripts.Events;
using _Scripts.Game;
using _Scripts.Game.Progress;
using _Scripts.Rewards;
using _Scripts.Rewards.RewardServices;
using _Scripts.Screens.Popups;
using _Scripts.UI.Common;
using _Scripts.UI.Rewards;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.GameEvents.Listeners;
using Nordedor.Framework.GameEvents.ScriptableObjects;
using Nordedor.Framework.MetaRewards.RewardChest;
using Nordedor.Framework.Core.Persistence;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.Utils.Common;
using UnityEngine;
using Zenject;

namespace _Scripts.UI.Goals
{
    public class FillerChest : PersistentMonoBehaviour<ChestData>
    {
        public ChestFillBar FillBar;
        /// <summary>
        /// The number of battles that must be fought before the chest appears. Below it the object
        /// is deactivated and nothing is loaded.
        /// </summary>
        public int UnlockAfterFight;
        public Transform Origin;
        public ChestRewardsConfig ChestRewards;
        public AfterFightResultEvent ProcessFightResultEvent;
        public RewardInfoPanel RewardInfo;

        [Inject]
        private IScreenManager screenmanager;
        [Inject]
        private BattleProgress playerProgress;
        [Inject]
        private ICombatStateMachine grid;
        [Inject]
        private ITooltipService tooltip;

        public RewardChestType ChestType;

        private int _value;
        private bool initialised;
        /// <summary>
        /// Every assignment through this setter saves. OnLoaded and FillChestReset write the field
        /// directly instead.
        /// </summary>
        public int Value
        {
            get { return _value; }
            set
            {
                _value = value;
                Save();
            }
        }

        private void Awake()
        {
            // For locked players nothing is loaded, so _value stays 0.
            if (playerProgress.Progress.BattlesFought < UnlockAfterFight)
            {
                return;
            }
            Load();
        }

        private void FillBarOnOnClicked(object sender, EventArgs e)
        {
            var panel = Instantiate(RewardInfo);
            panel.Create(ChestRewards.GetRewardTypeCount(GetFillerChest()));
            tooltip.Show(panel.GetComponent<RectTransform>(), FillBar.IconImage.transform);
        }

        private void FillChestReset(object sender, EventArgs e)
        {
            // Writes the field so the bar is redrawn at zero before the single explicit save.
            _value = 0;
            RefreshKillerChest();
            Save();
        }

        private void Start()
        {
            Init();
        }

        private bool Init()
        {
            ProcessFightResultEvent += OnGameFinished;

            if (playerProgress.Progress.BattlesFought < UnlockAfterFight)
            {
                this.gameObject.Deactivate();
                // Returns the existing flag, so a locked player reports failure unless an earlier
                // call already succeeded.
                return initialised;
            }
            FillBar.OnClaimClicked += FillChestOnClaimClicked;
            FillBar.OnClicked += FillBarOnOnClicked;
            FillBar.OnExpired += FillChestReset;
            RefreshKillerChest();
            gameObject.Activate();
            return initialised = true;

        }

        private void OnGameFinished(GameResult result)
        {
            // Init runs again only while uninitialised, so a player who passes UnlockAfterFight
            // during play gets the bar set up on their next fight result.
            if (!initialised && !Init())
            {
                return;
            }
            // Takes the kill count of the first result whose player number is not 0. For example,
            // 4 kills on a bar that is not full adds 4 to Value, which saves, and animates 4 from
            // Origin.
            var playerScore = result.Result.First(x => x.Player.PlayerNumber != 0).GetUnitsKilled();
            if (playerScore <= 0 || FillBar.Filled)
            {
                return;
            }

            Value += playerScore;
            FillBar.AddCount(playerScore, Origin);
        }

        private void FillChestOnClaimClicked(object sender, Sprite e)
        {
            HeroesRewardChest chest = GetFillerChest();
            var rewards = ChestRewards.GetRewards(chest);

            // The popup receives the rewards, the chest type and whether double rewards are
            // available for this player.
            screenmanager.ShowScreen<ChestRewardPopup>()
                .WithParams(rewards, chest.Chest.Type,
                            ChestRewards.DoubleRewardsAvaliabe(chest.Chest, playerProgress));
        }

        private void RefreshKillerChest()
        {
            FillBar.Setup(GetFillerChest().Chest.Type.Icon, Value);
        }

        /// <summary>
        /// Virtual so a subclass can choose its chest. By default the chest comes from the player's
        /// progress and ChestType.
        /// </summary>
        protected virtual HeroesRewardChest GetFillerChest()
        {
            return ChestRewards.GetFillerChest(playerProgress, ChestType);
        }

        protected override void OnLoaded(ChestData loadeData)
        {
            _value = loadeData.Value;
        }

        protected override ChestData OnSave()
        {
            return new ChestData
            {
                Value = _value
            };
        }
    }
}

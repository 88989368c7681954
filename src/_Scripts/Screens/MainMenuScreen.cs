/*
 * Runs the main menu: it shows the player's name, level, debug counters and current arena, and
 * sends each menu button to its own screen or popup. A fight goes from FightClick, sometimes
 * through a pre-fight popup, into flyCam.Run(StartFight), which opens the combat screen with the
 * two players built by ConstructPlayers. The static CombatScreen.OnGameFinished handler is added
 * per fight and removed when that fight ends, then a result popup shows rewards and, on a win, a
 * chest. Closing that popup applies the result, counts kills and redraws the arena progress bar,
 * which arena-rank change events also redraw while the screen is enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Scripts.Cards;
using _Scripts.Events;
using _Scripts.Game;
using _Scripts.Game.Goals;
using _Scripts.Game.Progress;
using _Scripts.Players;
using _Scripts.Rewards.RewardServices;
using _Scripts.Screens.Popups;
using _Scripts.UI.FightDetailPopup;
using _Scripts.Utils;
using DefaultNamespace;
using DG.Tweening;
using Nordedor.Framework.GameEvents.ScriptableObjects;
using Nordedor.Framework.Goals;
using Nordedor.Framework.MetaRewards;
using Nordedor.Framework.MetaRewards.RewardChest;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.ScreenManager.Base;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using GenericPopup = Nordedor.Framework.ScreenManager.GenericPopup;
using _Scripts.UI.CombatScreen;
using _Scripts.UI.SetupScreen;

namespace _Scripts.Screens
{
    [View("BattleScreen", isModal: false)]
    public class MainMenuScreen : ScreenView
    {
        public ArenaObjectRepository Arenas;

        public Image ArenaIcon;

        public OponentsChoserFactory oponentFactory;
        public ChestRewardsConfig ChestRewards;
        public BattleRewardConfig BattleRewards;
        public RewardChestAccuiredEvent ChesAccuiredEvent;
        public PlayerMovedArenaRankEvent ArenaMovedEvent;

        public TMPro.TextMeshProUGUI DebugPanel;
        public PlayerPanel PlayerPanel;
        
        public AfterFightResultEvent ProcessResultEvent;
        public Button BattleButton;
        public Button QuestButton;
        public Button DailyRewardButton;
        public TMPro.TextMeshProUGUI ArenaName;
        public TMPro.TextMeshProUGUI ArenaRemainingScore;
        public TMPro.TextMeshProUGUI ArenaNumber;
        public Image NextArenaFill;
        public HeroesChestSlotPanel ChestSlots;

        [Inject] private PlayerDetails player;
        [Inject] private PlayerFactory playerFactory;
        [Inject] private BattleProgress playerProgress;
        [Inject] private FlyCamService flyCam;
        
        protected override void Start()
        {
            base.Start();
        }

        public override void Back()
        {
            // The confirm action quits the application, and declining only closes the popup,
            // leaving this screen as it was.
            _screenManager
                .ShowScreen<GenericHeroesPopup>()
                .WithParams(
                    GenericPopup.GenericPopupType.Confirm,
                    "Are you sure?")
                .SetDescription("Do you want to quit application?")
                .SetConfirmAction(ExitClick)
                .SetDeclineAction(() =>
                {
                    _screenManager.ClosePopup<GenericHeroesPopup>();
                });
        }

        private void OnEnable()
        {
            // The handler is added only while the screen is enabled and removed in OnDisable, so
            // arena rank changes redraw these labels only on an active screen.
            ArenaMovedEvent += ArenaMoved;
        }

        private void OnDisable()
        {
            ArenaMovedEvent -= ArenaMoved;
        }

        private void ArenaMoved(ArenaMoveEvent obj)
        {
            RefreshArena();
            RefreshArenaProgress();
        }

        public override void Init(ScreenInitParams initParams)
        {
            base.Init(initParams);
            // This text is written only here, so it keeps the counters from Init until the screen
            // is initialised again, even after later fights.
            DebugPanel.text =
                $"Battles fought :{playerProgress.Progress.BattlesFought}\n"
                + $"Battles won :{playerProgress.Progress.BattlesWon}\n"
                + $"Chest Progress :{playerProgress.Progress.ChestProgress}\n";
            PlayerPanel.PlayerNameText.text = player.Username;
            PlayerPanel.PlayerLevelText.text = $"lvl. {player.Level}";
            RefreshArena();
            RefreshArenaProgress();
            // The quest button appears only once the arena rank is above 0.
            QuestButton.gameObject.SetActive(playerProgress.Progress.ArenaProgres.ArenaRank > 0);
        }

        private void RefreshArena()
        {
            // The current arena rank is the key into the arena repository, and the same rank is
            // shown as the arena number.
            var arenaData = Arenas.GetObject(playerProgress.Progress.ArenaProgres.ArenaRank);
            ArenaIcon.sprite = arenaData.Icon;
            ArenaName.text = arenaData.Name.Value;
            ArenaNumber.text = $"Arena {playerProgress.Progress.ArenaProgres.ArenaRank}";
        }

        private void RefreshArenaProgress()
        {
            // The config range for the current rank gives the score span, RangeFrom to RangeTo,
            // that the bar covers.
            var arenaData = player.Configuration.ArenaConfig.GetRange(playerProgress.Progress.ArenaProgres.ArenaRank);
            // A near-empty bar is set at once, and any other bar is animated with DOTween over
            // 0.55 s. Progress maps onto 0.15 to 0.847 of the image, so with range 100 to 200 and
            // score 150, t is 0.5 and the fill is 0.15 + 0.5 × 0.697 ≈ 0.4985. Mathf.Lerp clamps t
            // to [0, 1].
            if(NextArenaFill.fillAmount <= 0.05)
            {
                NextArenaFill.fillAmount = Mathf.Lerp(0.15f, 0.847f, (float) (player.Score - arenaData.RangeFrom) / (arenaData.RangeTo - arenaData.RangeFrom));
            }
            else{
                NextArenaFill.DOFillAmount(Mathf.Lerp(0.15f, 0.847f, (float) (player.Score - arenaData.RangeFrom) / (arenaData.RangeTo - arenaData.RangeFrom)), 0.55f);
            }
            // The label shows score gained in the range over the range width, so the same example
            // reads "50/100".
            ArenaRemainingScore.text = (player.Score - arenaData.RangeFrom).ToString() + "/" + (arenaData.RangeTo - arenaData.RangeFrom).ToString();
        }

        public void CampaingClick()
        {
            // With no hero chosen, hero selection opens instead of the campaign.
            if(player.PlayerHero == null)_screenManager.ShowScreen<SelecHeroPopup>();
            else _screenManager.ShowScreen<CampaingScreen>();
        }
        public void VersusClick()
        {
            _screenManager.ShowScreen<SetupScreen>();
        }
        public void QuestClick()
        {
            _screenManager.ShowScreen<DailyQuestsPopup>();
        }
        public void DailyClick()
        {
            _screenManager.ShowScreen<DailyRewardsPopup>();
        }
        public void FightClick()
        {
            // The pre-fight popup appears when the stacks on the hero cards are missing more than
            // 2 units in total, or when the hero's army is empty. For example, two cards each
            // missing 2 give 4, and the popup opens. The popup gets the fly-camera start as its
            // continuation.
            if(player.GetHeroCardArmy().Sum(x=>x.Stack.MaxCount - x.Stack.Count) > 2 || !player.PlayerHero.Units.Army.Any()){
                _screenManager.ShowScreen<PreFightPopup>()
                    .WithParams(() => flyCam.Run(StartFight));
            }
            else
            {
                flyCam.Run(StartFight);
            }
        }

        private void StartFight()
        {
            var screen = _screenManager
                .ShowScreen<CombatScreen>()
                .WithParams(
                    ConstructPlayers(), playerProgress.Progress.ArenaProgres.ArenaRank)
                .WithBackScreen<MainMenuScreen>();
            // Subscribing here, with removal in OnCombatFinished, gives one live handler per
            // started fight.
            CombatScreen.OnGameFinished += OnCombatFinished;
            // Arena rank 0 plays without auto-fight.
            if(playerProgress.Progress.ArenaProgres.ArenaRank < 1){
                screen.DisableAutoFight();
            }
            player.PauseHealing();
        }

        private void OnCombatFinished(object sender, BattleStatistics result)
        {
            CombatScreen.OnGameFinished -= OnCombatFinished;
            ShowResult(result.Result);
        }
        private void ShowResult(GameResult result)
        {
            var screen = _screenManager.ShowScreen<CombatFinishedPopup>()
                .WithParams(result, typeof(MainMenuScreen))
                .OnBackCallback(() =>
                {
                    FinishedCombatReturn(result);
                });
            SetRewards(screen, result);
            // Player number 0 is the local player built in ConstructPlayers, and only that
            // player's win adds a chest. First throws if no entry has number 0.
            if(result.Result.First(x=>x.Player.PlayerNumber == 0).Win){
                SetChest(screen, result);
            }
        }

        private void FinishedCombatReturn(GameResult result)
        {
            // The result is applied to the player before the kills are counted and the bar is
            // redrawn, so the bar reads the updated score.
            player.GameFinished(result);
            ProcessResult(result);
            RefreshArenaProgress();
        }

        private void SetRewards(CombatFinishedPopup screen, GameResult result)
        {
            screen.WithRewards(BattleRewards.GetRewards(result, playerProgress));
        }

        private void SetChest(CombatFinishedPopup screen, GameResult result)
        {
            // With no chest available, the popup keeps only the back callback set in ShowResult.
            // Otherwise this callback applies the result before it raises the chest-acquired
            // event.
            var chest = ChestRewards.GetRewardChest(playerProgress, ChestState.SlotsTaken);
            if(chest != null)
                screen.WithChest(chest).OnBackCallback(()=>
                {
                    FinishedCombatReturn(result);
                    ChesAccuiredEvent.Invoke(chest);
                });
        }

        private void ProcessResult(GameResult result)
        {
            // The kill count comes from the first entry whose player number is not 0, which is the
            // opponent built as number 1. Only positive counts are added, but the result event is
            // raised in every case.
            var hero = result.Result.First(x => x.Player.PlayerNumber != 0).GetUnitsKilled();
            if (hero > 0)
            {
                playerProgress.Progress.UnitsKilled += hero;
            }
            ProcessResultEvent.Invoke(result);
        }

        private List<IPlayerSetup> ConstructPlayers()
        {
            var list = new List<IPlayerSetup>();
            // Numbers 0 and 1 here must match the player-number lookups in ShowResult and
            // ProcessResult.
            list.Add(playerFactory.ConstructDefaultPlayer(0, player));
            // The opponent data is chosen from the player and the current progress, then built as
            // player 1.
            var oponentData = oponentFactory.GetMeOponent(player, playerProgress.Progress);
            list.Add(playerFactory.ConstructDefaultOponent(1, oponentData, player));
            return list;
        }

        public void ExitClick()
        {
            Application.Quit();
        }

        public void SettingsClick()
        {
            _screenManager.ShowScreen<SettingsPopup>();
        }

        public void ClearClick()
        {
            // The stored goal data is removed by its key and the goal system is then reset in
            // memory.
            PlayerPrefs.DeleteKey(MonoGoalSystem<HeroesGoal>.Instance._UniqueDataKey);
            MonoGoalSystem<HeroesGoal>.Instance.Reset();
        }
    }
}

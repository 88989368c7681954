/*
 * Scene-wide singleton that links Zenject-injected game services and reacts to their events. Awake
 * sets logging and activates Google Play Games, and Start shows the main menu, subscribes to
 * screen changes, finished combats, finished leaderboards and currency buttons, then sets
 * navigator locks. A finished leaderboard waits in LeagueEndedRank until the player reaches the
 * main menu or trophy screen with an arena rank above zero. Arena moves arrive through
 * PlayerMovedRankEvent while the component is enabled, and pausing or quitting hands off to local
 * notifications.
 */
using System;
using System.Linq;
using _Scripts.Cards;
using _Scripts.Cards.Spells;
using _Scripts.Events;
using _Scripts.Game;
using _Scripts.Game.Progress;
using _Scripts.Players;
using _Scripts.Screens;
using _Scripts.Screens.Popups;
using _Scripts.Shop;
using _Scripts.UI.Navigation;
using _Scripts.UI.Notifications;
using _Scripts.Units;
using _Scripts.Utils;
using Nordedor.Framework.Core;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Logging;
using Nordedor.Framework.Core.Singleton;
using Nordedor.Framework.Currencies.MonoComponents;
using Nordedor.Framework.Currencies.ScriptableObjects;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.Shop;
using UnityEngine;
using Zenject;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using _Scripts.UI.CombatScreen;
using Assets.Main.TicTacToeGlow.src.app.screens.screen.LeaderboardScreen;
namespace _Scripts.Boothstrap
{
    public class GameContext : SingletonMono<GameContext>, IInspectable
    {
        /// <summary>
        /// Start and the handlers below use these, so they must be injected before Start runs.
        /// </summary>
        [Inject] public IScreenManager _screenManager;
        [Inject, HideInInspector] public PlayerDetails player;
        [Inject, HideInInspector] public BattleProgress BattleProgress;
        [Inject, HideInInspector] public LocalNotificationService localNotifications;
        [Inject, HideInInspector] public GameEventsTracker StatsTracker;
        [Inject, HideInInspector] public GameStateHandler GameStateHandler;
        [Inject, HideInInspector] public PlayerLeaderboardState PlayerLeaderboard;
        [Inject, HideInInspector] public DiContainer Container;
        [Inject, HideInInspector] public HeroesSpecialOffersManager SpecialOfferManager;
        [Inject, HideInInspector] public HeroesPurchaser ShopData;
        [Inject, HideInInspector] public NavigationPanel NavigationPanel;
        [Inject, HideInInspector] public IPurchaser Purchaser;
        [Inject, HideInInspector] public PlayerSettingsManager SettingsManager;

        /// <summary>
        /// This is a delegate field rather than an event; OnEnable and OnDisable add and remove
        /// ArenaChange.
        /// </summary>
        public PlayerMovedArenaRankEvent PlayerMovedRankEvent;

        /// <summary>
        /// Inside this class the simple name Debug resolves to this field, hiding
        /// UnityEngine.Debug.
        /// </summary>
        public bool Debug;
        public bool UltimateMode;

        /// <summary>
        /// Wipes every PlayerPrefs key and saves at once so the wipe persists.
        /// </summary>
        [ShowAsButton]
        public void DeletePrafabs()
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
        }
        public bool Loging = true;
        [ConditionalHide(nameof(UltimateMode))]
        public GameCurrency Gold;
        [ConditionalHide(nameof(UltimateMode))]
        public GameCurrency Gems;

        public void Awake()
        {
            Log.ENABLED = Loging;

            // Uses the default configuration; Activate then makes Play Games the active social
            // platform.
            PlayGamesPlatform.InitializeInstance(new PlayGamesClientConfiguration.Builder()
                .Build());
            PlayGamesPlatform.DebugLogEnabled = true;
            PlayGamesPlatform.Activate();
        }

        public void Start()
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            _screenManager.ShowScreen<MainMenuScreen>();
            // This is subscribed after the first ShowScreen, so a change raised synchronously by
            // that call skips ScreenChangeChecks.
            _screenManager.OnScreenChange += ScreenChangeChecks;
            _screenManager._OnPreloadFinished += ScrrensLoaded;
            GameCurrencyDisplay.OnCurrencyPlusClicked += CurrencyPlusClicked;
            CombatScreen.OnGameFinished += CombatFinished;
            PlayerLeaderboard.OnLeaderboardFinished += OnLeaderboardFinished;
            CheckUltimateMode();
            RefreshNavigators();
            // The last sibling draws on top in Unity UI, which keeps the panel above the screens.
            NavigationPanel.transform.SetAsLastSibling();
        }

        private void ScrrensLoaded(object sender, EventArgs e)
        {
            NavigationPanel.transform.SetAsLastSibling();
        }

        private void OnLeaderboardFinished(object sender, LeaderboardFinishedArgs e)
        {
            // Keeps only the first pending result; later ones are dropped until ScreenChangeChecks
            // shows and clears it.
            if (LeagueEndedRank == null)
            {
                LeagueEndedRank = e;
            }
        }

        private void CheckUltimateMode()
        {
            if (UltimateMode)
            {
                MonoExtensions.Execute(this, FillUltimate, 0.5f);
            }
        }

        private void FillUltimate()
        {
            // Grants 200 of every unit card, then 200 of every spell card mapped through
            // GetHeroesCard.
            foreach (var unitCard in player.CardService.GetAllCards())
            {
                player.CardService.AddHeroesCard(unitCard,200);
            }
            
            foreach (var card in player.SpellCardService.GetAllCards().Select(x=>player.SpellCardService.GetHeroesCard(x)))
            {
                player.SpellCardService.AddHeroesCard(card,200);
            }

            // Assigns rather than adds, replacing any existing gold.
            Gold.Value = 10000000;
        }

        private void CombatFinished(object sender, BattleStatistics e)
        {
            // Post-combat army healing applies only while the arena rank is still zero.
            if (BattleProgress.Progress.ArenaProgres.ArenaRank == 0)
            {
                player.HealHeroArmy();
            }

            RefreshNavigators();
        }
        private void CurrencyPlusClicked(object sender, GameCurrency e)
        {
            _screenManager.ShowScreen<ShopScreen>().ScrollTo(e);
        }
        
        [ShowAsButton]
        public void TestTrack()
        {
            AnalyticsWrapper.TestTrack();
        }

        private LeaderboardFinishedArgs LeagueEndedRank;

        private void ScreenChangeChecks(object sender, ScreenChangeArgs e)
        {
            // True when the destination's runtime type is CardManagmentScreen or a base class of
            // it.
            if (e.To.GetType().IsAssignableFrom(typeof(CardManagmentScreen)))
            {
                if (SpecialOfferManager.GetActive().Any(x=>!x.Showed))
                {
                    MonoExtensions.Execute(this, ShowOffer, 1);
                }
            }

            if (LeagueEndedRank != null)
            {
                // Shown only on the main menu or trophy screen with an arena rank above zero;
                // otherwise it stays pending for a later screen change.
                if ((e.To.GetType().IsAssignableFrom(typeof(MainMenuScreen)) ||
                     e.To.GetType().IsAssignableFrom(typeof(TrophyScreen))) && BattleProgress.Progress.ArenaProgres.ArenaRank > 0)
                {
                    _screenManager.ShowScreen<LeaderboardLeagueEndedPopup>().WithParams(LeagueEndedRank.PlayerRank,LeagueEndedRank.LeaderboardRank);
                    LeagueEndedRank = null;
                }
            }
        }

        private void ShowOffer()
        {
            // First throws if no unshown active offer remains when this runs.
            var offer = SpecialOfferManager.GetActive().First(x => !x.Showed);
            // Marked first so ScreenChangeChecks does not schedule the same offer again.
            offer.Showed = true;
            
            _screenManager.ShowScreen<SpecialOfferPopup>().WithParams(offer);
            
        }
        

        private void OnDisable()
        {
            // Paired with OnEnable so repeated enabling does not stack ArenaChange handlers.
            PlayerMovedRankEvent -= ArenaChange;
        }

        private void OnEnable()
        {
            PlayerMovedRankEvent += ArenaChange;
        }

        private void OnApplicationQuit()
        {
            localNotifications.SetNotifications();
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            // Pausing schedules local notifications, as quitting does, and resuming cancels them
            // all.
            if (pauseStatus)
            {
                localNotifications.SetNotifications();
            }
            else
            {
                localNotifications.CancelAll();
            }
        }

        private void RefreshNavigators()
        {
            // Once all navigators are unlocked they are never rechecked; for example, 4 of 4
            // unlocked returns at once, while 3 of 4 rechecks all four.
            if (NavigationPanel.Navigators.Count(x => x.Unlocked) == NavigationPanel.Navigators.Length)
            {
                return;
            }
            foreach (var navigationItem in NavigationPanel.Navigators)
            {
                // Recomputed from the screen type each time, so a navigator can also be relocked.
                navigationItem.Unlocked = ScreenUnlocked(navigationItem.Screen.Type);
            }

            NavigationPanel.RefreshNavigators();
        }

        private bool ScreenUnlocked(Type screenType)
        {
            // The trophy and shop screens need an arena rank above zero, and IsAssignableFrom also
            // matches any type they derive from. Every other screen is unlocked.
            if (screenType.IsAssignableFrom(typeof(TrophyScreen)))
            {
                return BattleProgress.Progress.ArenaProgres.ArenaRank > 0;
            }
            
            if (screenType.IsAssignableFrom(typeof(ShopScreen)))
            {
                return BattleProgress.Progress.ArenaProgres.ArenaRank > 0;
            }

            return true;
        }

        private void ArenaChange(ArenaMoveEvent move)
        {
            // The leaderboard is regenerated only on entering a new arena whose MovedTo is 1.
            if (move.IsNewArena && move.MovedTo == 1)
            {
                PlayerLeaderboard.RegenerateLeaderboard();
            }
            RefreshNavigators();
            
            MonoExtensions.Execute(this, () =>
            {
                _screenManager.ShowScreen<NewArenaPopup>().WithParams(move);
            },0.6f);
            
        }
    }
}

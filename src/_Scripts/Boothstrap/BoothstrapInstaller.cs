/*
 * Registers the game's shared services with the Zenject container. Objects already in the scene
 * are bound by instance through FindObjectOfType or found with FromComponentInHierarchy.
 * Prefab-backed managers are spawned with FromComponentInNewPrefab, and a binding that lists
 * several types against one prefab serves all of them from one spawned copy through AsSingle.
 * Bindings marked NonLazy are created when the container starts rather than on first injection.
 */
using Zenject;
using _Scripts.Game;
using _Scripts.Game.Goals;
using _Scripts.Game.Levels;
using _Scripts.Game.Progress;
using _Scripts.Game.Units;
using _Scripts.Players;
using _Scripts.Rewards.TimedRewards;
using _Scripts.Shop;
using _Scripts.Timers;
using _Scripts.UI;
using _Scripts.UI.Common;
using _Scripts.UI.Notifications;
using _Scripts.UI.Notifications.MiniNotifications;
using _Scripts.Utils;
using Nordedor.Framework.Core.LZSS;
using Nordedor.Framework.Shop;
using Nordedor.Framework.TutorialManager;
using UnityEngine;



namespace _Scripts.Boothstrap
{
    public class BoothstrapInstaller : MonoInstaller
    {
        public PlayerDetails PlayerDetails;
        public PlayerFactory PlayerFactory;
        public FlyCamService FlyingCamService;

        public GameObject TimedRewardsPrefab;
        public ShopCardOffersManager ShopCardOffersManagerPrefab;

        public GameEventsTracker StatisticsTrackerPrefab;
        public NotificationsHandler NotificationsHandler;
        public TutorialManager TutorialManager;

        /// <summary>
        /// Prefab spawned by the loader binding below. The field name is used as it stands.
        /// </summary>
        public HeroesScriptableObjectsLoader ScriptableObjectsCahshe;

        public override void InstallBindings()
        {
            // FindObjectOfType only sees objects that already exist when InstallBindings runs. The
            // SoundManager must therefore already be in the loaded scene, or a null instance is
            // bound.
            Container.Bind<SoundManager>().FromInstance(FindObjectOfType<SoundManager>()).AsSingle().NonLazy();
            Container.Bind<ICombatStateMachine>().FromComponentInHierarchy().AsSingle();
            // Consumers ask for IPurchaser, which is served by the scene's Purchaser component;
            // HeroesPurchaser is looked up and bound on its own.
            Container.Bind<IPurchaser>().FromInstance(FindObjectOfType<Purchaser>()).AsSingle().NonLazy();
            Container.Bind<HeroesPurchaser>().FromInstance(FindObjectOfType<HeroesPurchaser>()).AsSingle().NonLazy();

            // Spawned eagerly. The card services in this codebase read templates through
            // HeroesScriptableObjectsLoader.Instance rather than by injection.
            Container.Bind<HeroesScriptableObjectsLoader>().FromComponentInNewPrefab(ScriptableObjectsCahshe).AsSingle().NonLazy();

            // One spawned copy of the PlayerDetails prefab supplies all five types. Each type must
            // be a component on that prefab for resolution to succeed.
            Container.Bind(typeof(PlayerDetails),
                    typeof(BattleProgress),
                    typeof(PlayerLeaderboardState),
                    typeof(PlayerSettingsManager), 
                    typeof(GameStateHandler))
                .FromComponentInNewPrefab(PlayerDetails)
                .AsSingle()
                .NonLazy();

            Container.Bind<PlayerFactory>()
                .FromComponentInNewPrefab(PlayerFactory)
                .AsSingle()
                .NonLazy();
            
            // The rewards prefab must carry the daily goal manager, the multiple goal system and
            // the video rewards manager. All three resolve from the same spawned copy.
            Container.Bind(
                    typeof(HeroesDailyGoalManager), 
                    typeof(HeroesMultipleGoalsSystem), 
                    typeof(ShopVideoRewardsManager))
                .FromComponentInNewPrefab(TimedRewardsPrefab)
                .AsSingle()
                .NonLazy();

            Container.Bind(
                    typeof(ShopCardOffersManager), 
                    typeof(HeroesSpecialOffersManager))
                .FromComponentInNewPrefab(ShopCardOffersManagerPrefab)
                .AsSingle()
                .NonLazy();


            Container.Bind<GameEventsTracker>()
                .FromComponentInNewPrefab(StatisticsTrackerPrefab)
                .AsSingle()
                .NonLazy();

            Container.Bind<ITooltipService>().FromComponentInHierarchy().AsSingle();

            // FromResolve turns ICampaingProgress into an alias: it hands out whatever the
            // container resolves for CampaingProgress. That concrete type therefore needs its own
            // binding, and none is made in this installer.
            Container
                .Bind<ICampaingProgress>()
                .To<CampaingProgress>()
                .FromResolve();

            Container.Bind<GameBackgroundService>().FromComponentInHierarchy().AsSingle();
            // These are plain classes that Zenject constructs on first request and then shares.
            Container.Bind<IUnitDatabse>().To<UnitDatabase>().AsSingle();
            Container.Bind<UnitsHealthManager>().ToSelf().AsSingle();

            Container.Bind<IMiniNotificationsService>().To<MiniNotificationService>().AsSingle();
            Container.Bind<LocalNotificationService>().ToSelf().AsSingle();
            Container.Bind<NotificationsHandler>()
                .FromComponentInNewPrefab(NotificationsHandler)
                .AsSingle()
                .NonLazy();

            Container.Bind<TutorialManager>()
                .FromComponentInNewPrefab(TutorialManager)
                .AsSingle()
                .NonLazy();


            // Hands out the scene object assigned in the inspector. Nothing is constructed, so
            // NonLazy would add nothing here.
            Container.Bind<FlyCamService>().FromInstance(FlyingCamService).AsSingle();
        }
    }
}

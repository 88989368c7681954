// The game's one scene, made in code as the scene file would hold it: the camera and event system, the canvas
// with the screen manager's installer, the bootstrap installer with its prefabs, GameContext and the scene's
// services, then the scene context that installs and injects them all. Assets come from src/Resources.
using System;
using System.Collections.Generic;
using _Scripts.Boothstrap;
using _Scripts.Events;
using _Scripts.Game;
using _Scripts.Game.Levels;
using _Scripts.Players;
using _Scripts.Rewards.TimedRewards;
using _Scripts.Shop;
using _Scripts.Sound;
using _Scripts.UI;
using _Scripts.UI.Common;
using _Scripts.UI.Navigation;
using _Scripts.UI.Notifications;
using _Scripts.Utils;
using External_Assets.TBS_Framework.Scripts.Core;
using Nordedor.Framework.Currencies.ScriptableObjects;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.ScreenManager.Base;
using Nordedor.Framework.Shop;
using Nordedor.Framework.Shop.ScriptableObjects;
using Nordedor.Framework.TutorialManager;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;
using Object = UnityEngine.Object;

namespace Start
{
    /// <summary>
    /// Holds the canvas, GameContext and scene context of a built scene; Build is the only way the
    /// shown code makes one.
    /// </summary>
    public class Scene
    {
        public Canvas Canvas;
        public GameContext GameContext;
        public SceneContext Context;

        // Objects made inactive, to wake up after the scene context has injected them, as Zenject's scene
        // context injects a scene before its objects' Awake.
        private readonly List<GameObject> asleep = new List<GameObject>();

        /// <summary>
        /// Steps run in a set order: every object is created inactive and configured, the scene
        /// context then installs and injects them, and only after that are they activated, so each
        /// Awake sees its injected fields.
        /// </summary>
        public static Scene Build()
        {
            var scene = new Scene();

            var camera = scene.Add<Camera>("Main Camera");
            camera.tag = "MainCamera";
            camera.orthographic = true;
            // An orthographic size of half the screen height makes one world unit match one screen
            // pixel vertically.
            camera.orthographicSize = Screen.height / 2f;
            scene.Add<EventSystem>("EventSystem");

            scene.Canvas = scene.Add<Canvas>("Canvas");
            var screens = scene.Canvas.gameObject.AddComponent<ScreenManagerInstaller>();
            screens._FadeColor = Color.black;
            screens._FadingType = FadeType.ImageFade;
            screens._PreloadScreens = true;
            screens._Canvas = scene.Canvas;

            // Each prefab comes out inactive and is listed in asleep, so its Awake waits for the
            // wake loop at the end of Build.
            scene.Instantiate("Scene/CombatGrid");
            scene.Instantiate("Scene/TooltipPanel", scene.Canvas.transform);
            scene.Instantiate("Scene/Background", scene.Canvas.transform);
            scene.Instantiate("Scene/NavigationPanel", scene.Canvas.transform);
            scene.Instantiate("Scene/FlyCam").GetComponent<FlyCamService>().MainCamera = camera;
            scene.Instantiate("Sound/SoundFader");
            scene.Instantiate("Campaign/State");
            scene.Instantiate("Scene/VideoRewardPortions");
            scene.Instantiate("Scene/PlayerRewards");

            var boot = scene.Add<BoothstrapInstaller>("BoothstrapInstaller");
            boot.PlayerDetails = Load<PlayerDetails>("Installers/PlayerDetails");
            boot.PlayerFactory = Load<PlayerFactory>("Installers/PlayerFactory");
            boot.TimedRewardsPrefab = Load<GameObject>("Installers/TimedRewards");
            boot.ShopCardOffersManagerPrefab = Load<ShopCardOffersManager>("Installers/ShopOffers");
            boot.StatisticsTrackerPrefab = Load<GameEventsTracker>("Installers/StatisticsTracker");
            boot.NotificationsHandler = Load<NotificationsHandler>("Installers/NotificationsHandler");
            boot.TutorialManager = Load<TutorialManager>("Installers/TutorialManager");
            boot.ScriptableObjectsCahshe = Load<HeroesScriptableObjectsLoader>("Installers/ScriptableObjectsCache");
            // Passing true includes inactive objects, which is needed because the FlyCam instance
            // made above is still inactive at this point.
            boot.FlyingCamService = Object.FindObjectOfType<FlyCamService>(true);

            scene.GameContext = scene.Add<GameContext>("GameContext");
            scene.GameContext.Gold = Load<GameCurrency>("Currencies/Gold");
            scene.GameContext.Gems = Load<GameCurrency>("Currencies/Gems");
            scene.GameContext.PlayerMovedRankEvent = Load<PlayerMovedArenaRankEvent>("Events/PlayerMovedArenaRankEvent");

            // Found with FindObjectOfType while the bindings are installed, so awake before the context.
            scene.Add<SoundManager>("SoundManager").gameObject.SetActive(true);
            var purchaser = scene.Add<Purchaser>("Purchaser");
            purchaser._Products = Load<PurchaserProducts>("Shop/PurchaserProducts");
            // Added while the Purchaser object is still inactive, so its Awake does not run until
            // the fields below are set and the object is activated two lines later.
            var heroesPurchaser = purchaser.gameObject.AddComponent<HeroesPurchaser>();
            heroesPurchaser.purchaser = purchaser;
            heroesPurchaser._Persistent = true;
            heroesPurchaser._UniqueDataKey = "ShopData";
            // Its Awake runs here, before the scene context; the object stays in asleep, so the
            // later SetActive(true) in the wake loop changes nothing.
            purchaser.gameObject.SetActive(true);

            // The bootstrap installer, the screen manager installer and SceneBindings are handed
            // to the scene context together, and everything that was created inactive is injected
            // before it wakes.
            scene.Context = SceneContext.Run(boot, screens, boot.gameObject.AddComponent<SceneBindings>());
            // Objects wake in the order they were added, so their Awake calls run in that same
            // order.
            foreach (var go in scene.asleep)
                go.SetActive(true);
            return scene;
        }

        /// <summary>
        /// The object is deactivated before AddComponent, so the component's Awake is held back,
        /// and it is recorded for the wake loop.
        /// </summary>
        private T Add<T>(string name) where T : Component
        {
            var go = new GameObject(name);
            go.SetActive(false);
            asleep.Add(go);
            return go.AddComponent<T>();
        }

        /// <summary>
        /// The loaded template is switched off only while it is cloned, so the clone starts
        /// inactive, and switched back on so the asset itself keeps its state; copying the name
        /// drops the "(Clone)" suffix Unity appends.
        /// </summary>
        private GameObject Instantiate(string prefab, Transform parent = null)
        {
            var template = Load<GameObject>(prefab);
            template.SetActive(false);
            var instance = Object.Instantiate(template, parent);
            template.SetActive(true);
            instance.name = template.name;
            asleep.Add(instance);
            return instance;
        }

        /// <summary>
        /// Fails at once with the type and path, e.g. "The scene needs GameCurrency at
        /// Resources/Currencies/Gold", so a missing asset never turns into a null field.
        /// </summary>
        private static T Load<T>(string path) where T : Object
        {
            var asset = Resources.Load<T>(path);
            if (asset == null)
                throw new InvalidOperationException("The scene needs " + typeof(T).Name + " at Resources/" + path);
            return asset;
        }
    }

    /// <summary>
    /// The scene's own bindings, as its ZenjectBinding components made them: the objects that are injected
    /// but bound by neither installer.
    /// </summary>
    public class SceneBindings : MonoInstaller
    {
        /// <summary>
        /// Each binding finds the one component of that type already in the scene; PlayerAccount is
        /// bound both as itself and as IPlayerAccount, and both resolve to the same instance.
        /// </summary>
        public override void InstallBindings()
        {
            Container.Bind<NavigationPanel>().FromComponentInHierarchy().AsSingle();
            Container.Bind<CampaingProgress>().FromComponentInHierarchy().AsSingle();
            Container.Bind<VideoRewardPortionManager>().FromComponentInHierarchy().AsSingle();
            Container.Bind(typeof(PlayerAccount), typeof(IPlayerAccount)).To<PlayerAccount>().FromComponentInHierarchy().AsSingle();
        }
    }
}

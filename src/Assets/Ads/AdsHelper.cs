/*
 * Coordinates every ad unit built from AdsConfig. Awake starts Unity Ads and then builds
 * ActiveUnits in ascending priority order. Update polls a static reward flag every frame and, each
 * ReloadInterval seconds of real time, preloads the units at the current priority level of each ad
 * type. Show picks the first loaded, hidden unit of a type, raises OnAdShown and then blocks that
 * position for a short window. AppLovin events pass through a single-slot queue:
 * QueueAppLovinEvent stores one unit id, and onAppLovinEventReceived forwards the next recognised
 * event to that unit and frees the slot.
 */
namespace Assets.Ads {
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using Assets.Main.src.app.components.ads;
    using UnityEngine;
    using UnityEngine.Advertisements;
    using global::Nordedor.Framework.Core.Singleton;
    using global::Nordedor.Framework.Components;
    using global::Ads;
    
    public class AdsHelper : SingletonMono<AdsHelper> {
        public const string ZONE_DEFAULT = "POSITION_DEFAULT";        
        /// <summary>
        /// Polled in Update; when true, the pending OnRewardedAction runs once and the flag is
        /// cleared, so the reward callback runs on the main loop.
        /// </summary>
        public static bool DispatchReward = false;
        
        [HideInInspector] public bool IsInitialized;
        private List<AdUnit> ActiveUnits = new List<AdUnit>();
        private List<AdType> ActiveTypes = new List<AdType>();
        /// <summary>
        /// Maps a position name to the realtimeSinceStartup value before which Show refuses to show
        /// anything for that position.
        /// </summary>
        private Dictionary<string, float> SafeZones = new Dictionary<string, float> ();
        /// <summary>
        /// Id of the unit awaiting the next AppLovin event; an empty string means the slot is free.
        /// </summary>
        private string AppLovinEventId = string.Empty;
        
        /// <summary>
        /// Only one callback is held, so a later ShowRewarded replaces an earlier one that has not
        /// yet been dispatched.
        /// </summary>
        private Action OnRewardedAction;
        /// <summary>
        /// Per ad type, the priority level whose units TryPreloadByIndex loads; ShiftIndex and
        /// ResetIndex move it.
        /// </summary>
        private Dictionary<AdType, int> CurrPriority = new Dictionary<AdType, int>();
        /// <summary>
        /// Starts at 0, so the first Update already runs a preload pass.
        /// </summary>
        private float NextUpdate;

        public static event EventHandler<AdShowArgs> OnAdShown;

        /// <summary>
        /// The Instance check only decides whether the debug GUI is added; InitAds and then
        /// SetupUnits run in every case.
        /// </summary>
        void Awake () {
            if (SingletonMono<AdsHelper>.Instance) {
                if ( AdsConfig.DebugLog) {
                    gameObject.AddComponent<AdsTesterGui> ();
                }
            }
            InitAds ();
            SetupUnits ();
        }

        public void DebugMessage (string message) {
            if ( AdsConfig.DebugLog) {
                Debug.Log ( "ADS: " + message);
            }
        }

        public List<AdUnit> GetActiveUnits () {
            return ActiveUnits;
        }
        /// <summary>
        /// A timerOverride of zero or less (the default is -1) falls back to ReloadInterval; at
        /// time 100 with the default 40, the next pass runs after 140.
        /// </summary>
        public void ResetTimer ( float timerOverride = -1) {
            NextUpdate = Time.realtimeSinceStartup + ( timerOverride > 0 ? timerOverride : AdsConfig.ReloadInterval);
        }

        /// <summary>
        /// The callback is stored even when Show returns without showing anything; it only runs
        /// later, from Update, once DispatchReward is set.
        /// </summary>
        public void ShowRewarded (Action onRewardedAction, string source = "Default", string position = "POSITION_DEFAULT", float safeZoneTimer = 1f) {
            OnRewardedAction = onRewardedAction;
            Show (AdType.Rewarded, position, safeZoneTimer, source);
        }

        /// <summary>
        /// Because SetupUnits adds units in ascending priority, the first loaded, hidden unit found
        /// has the lowest priority value. The safe zone is set only when a unit is actually shown;
        /// with the default 1 second, a second call for the same position within that second does
        /// nothing.
        /// </summary>
        public void Show (AdType type, string position = "POSITION_DEFAULT", float safeZoneTimer = 1f, string source = "Default") {
            
            if ( String.IsNullOrEmpty ( position) || IsInSaveZone (position)) {
                return;
            }

            for (int i = 0; i < ActiveUnits.Count; i++) {
                AdUnit unit = ActiveUnits[i];
                if (unit.settings.TypeAd == type) {
                    unit.DebugDetails ( "Show");
                    if (unit.IsLoaded () && !unit.IsVisible ()) {
                        unit.Show ();
                        if (OnAdShown != null) {
                            AdShowArgs args = new AdShowArgs ();
                            args.Type = type;
                            args.Id = unit.settings.Id;
                            args.Source = source;
                            OnAdShown.Invoke (this, args);
                        }
                        UseSaveZone (safeZoneTimer, position);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Hides only the first visible unit of the type, then stops.
        /// </summary>
        public void Hide (AdType type) {
            for (int i = 0; i < ActiveUnits.Count; i++) {
                AdUnit unit = ActiveUnits[i];
                if (unit.settings.TypeAd == type) {
                    unit.DebugDetails ( "Hide");
                    if (unit.IsVisible () ) {
                        unit.Hide ();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Only matches AdType.Banner, not BannerSmart, and returns 0 when no banner is visible.
        /// </summary>
        public int BannerSize () {
            for (int i = 0; i < ActiveUnits.Count; i++) {
                var unit = ActiveUnits[i];
                if (unit.settings.TypeAd == AdType.Banner &&unit.IsVisible ()) {
                    return unit.Size ();
                }
            }
            return 0;
        }

        /// <summary>
        /// Skipped when InternetChecker reports no connection. For example, if Rewarded units exist
        /// at priorities 0 and 1 and the current level is 0, only the priority 0 units that are
        /// neither loaded nor visible are loaded.
        /// </summary>
        public void TryPreloadByIndex () {
            if (!SingletonMono<InternetChecker>.Instance.IsInternetAvailable ) {
                return;
            }
            foreach ( var type in ActiveTypes) {
                foreach ( var u in ActiveUnits.Where ( u => u.settings.TypeAd == type && u.settings.Priority == CurrPriority[type])) {
                    u.DebugDetails ( "TryPreloadByIndex");
                    if (!u.IsLoaded () && !u.IsVisible ()) {
                        u.Load ();
                    }
                }
            }
        }

        /// <summary>
        /// Ignores the current priority level and visibility, so a visible unit that reports loaded
        /// still counts.
        /// </summary>
        public bool IsReadyAny (AdType type) {
            for (int i = 0; i < ActiveUnits.Count; i++) {
                var unit = ActiveUnits[i];
                if (unit.settings.TypeAd == type && unit.IsLoaded ()) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false while another id is still waiting, so the caller has to retry later.
        /// </summary>
        public bool QueueAppLovinEvent (string id) {
            if (IsAppLovinEventReady ()) {
                AppLovinEventId = id;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Dispatches on substrings of the event name. The slot is cleared only after a handled
        /// event; an empty slot, an unknown id or an unmatched event all return early and leave it
        /// as it was.
        /// </summary>
        public void onAppLovinEventReceived (string ev) {
            if (String.IsNullOrEmpty (AppLovinEventId)) {
                DebugMessage ("WARNING: ON APPLOVIN EVENT RECEIVED (" + ev + ") BUT APPLOVIN EVENT QUEUE IS EMPTY");
                return;
            }

            AdUnit unit = ActiveUnits.Find (u => u.settings.Id == AppLovinEventId);
            if (unit == null) {
                DebugMessage ("ERRROR: ON APPLOVIN EVENT RECEIVED (" + ev + ") FOR UNKNOWN ID: " + AppLovinEventId);
                return;
            }

            // A LOADED event whose name also contains BANNER is not treated as a load and falls
            // through to the later checks.
            if (ev.Contains ("LOADED") && !ev.Contains ("BANNER")) {
                unit.OnLoaded ();
            }
            else if (ev.Contains ("LOADFAILED")) {
                unit.OnLoadFailed (ev);
            }
            else if (ev.Contains ("DISPLAYED")) {
                unit.OnShowed ();
            }
            else if (ev.Contains ("HIDDEN")) {
                unit.OnClosed ();
            }
            else if (ev.Contains ("REWARDAPPROVED")) {
                unit.OnRewarded ();
            }
            else {
                DebugMessage ("WARNING: ON APPLOVIN EVENT RECEIVED (" + ev + ") WITH NO RESPONSE " + AppLovinEventId);
                return;
            }
            AppLovinEventId = string.Empty;
        }
        
        /// <summary>
        /// Cycles the level upward one step at a time and wraps to the minimum once it reaches the
        /// maximum. With priorities 0 and 2 it goes 0, 1, 2, 0, and a level that no unit has makes
        /// that preload pass load nothing. It needs at least one active unit of the type, because
        /// Min and Max throw on an empty sequence.
        /// </summary>
        public void ShiftIndex (AdType type) {
            int minCap = ActiveUnits.Where (u => u.settings.TypeAd == type).Min (u => u.settings.Priority);
            int maxCap = ActiveUnits.Where (u => u.settings.TypeAd == type).Max (u => u.settings.Priority);
            if (CurrPriority[type] >= maxCap) {
                CurrPriority[type] = minCap;
            }
            else {
                CurrPriority[type]++;
            }
            DebugMessage ("Shifting ad index for " + type + " (current prio: " + CurrPriority[type] + ")");
        }

        /// <summary>
        /// Returns the type to its lowest configured priority, which also needs at least one active
        /// unit of that type.
        /// </summary>
        public void ResetIndex (AdType type) {
            int minCap = ActiveUnits.Where (u => u.settings.TypeAd == type).Min (u => u.settings.Priority);
            CurrPriority[type] = minCap;
            DebugMessage ("Reseting ad index for " + type + " (current prio: " + CurrPriority[type] + ")");
        }

        /// <summary>
        /// Settings for which the factory returns null are skipped and do not register their type.
        /// Since the list is sorted, the first unit registered for a type sets that type's level to
        /// its lowest priority.
        /// </summary>
        private void SetupUnits () {
            List<AdUnitSettings> sortedSettings = AdsConfig.UnitsSettings.OrderBy (s => s.Priority).ToList ();
            DebugMessage ("Initializing cascade config..");
            for (int i = 0; i < sortedSettings.Count; i++) {
                AdUnitSettings unitSetting = sortedSettings[i];
                AdUnit newUnit = CreateUnitFromSettings (unitSetting);
                if (newUnit != null) {
                    ActiveUnits.Add (newUnit);

                    DebugMessage ("[" + unitSetting.Priority + "]: " + unitSetting.NetworkType + " | " + unitSetting.TypeAd + " | " + unitSetting.Id);

                    if (!ActiveTypes.Contains (newUnit.settings.TypeAd)) {
                        ActiveTypes.Add (newUnit.settings.TypeAd);
                        CurrPriority[newUnit.settings.TypeAd] = sortedSettings.First (s => s.Id == newUnit.settings.Id).Priority;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for unsupported pairs, for example a Unity banner or any admob or facebook
        /// entry. Banner and BannerSmart are only built for applovin.
        /// </summary>
        private AdUnit CreateUnitFromSettings (AdUnitSettings setting) {
            AdUnit unit = null;
            if (setting.TypeAd == AdType.Interest) {
                if (setting.NetworkType == AdsConfig.ADS_UNITY) {
                    unit = new Assets.Ads.interest.UnityInterestUnit (setting);
                }
                else if (setting.NetworkType == AdsConfig.ADS_ADCOLONY) {
                    unit = new Assets.Ads.interest.AdColonyInterestUnit (setting);
                }
                else if (setting.NetworkType == AdsConfig.ADS_APPLOVIN) {
                    unit = new Assets.Ads.interest.AppLovinInterestUnit (setting);
                }
            }
            else if (setting.TypeAd == AdType.Rewarded) {
                if (setting.NetworkType == AdsConfig.ADS_UNITY) {
                    unit = new Assets.Ads.rewarded.UnityRewardedUnit (setting);
                }
                else if (setting.NetworkType == AdsConfig.ADS_ADCOLONY) {
                    unit = new Assets.Ads.ads.rewarded.AdColonyRewardedUnit (setting);
                }
                else if (setting.NetworkType == AdsConfig.ADS_APPLOVIN) {
                    unit = new Assets.Ads.rewarded.AppLovinRewardedUnit (setting);
                }
            }
            else if (setting.TypeAd == AdType.Banner || setting.TypeAd == AdType.BannerSmart) {
                if (setting.NetworkType == AdsConfig.ADS_APPLOVIN) {
                    unit = new Assets.Ads.banner.AppLovinBannerUnit (setting);
                }
            }
            return unit;
        }

        /// <summary>
        /// Only Unity Ads is started here, and only while IsInitialized is false.
        /// </summary>
        private void InitAds () {
            if (!IsInitialized) {
                InitUnity ();
            }
        }

        private void InitCompleted (object sender, System.ComponentModel.RunWorkerCompletedEventArgs e) {
            IsInitialized = true;
        }

        /// <summary>
        /// Does nothing on unsupported platforms, when Unity Ads is already initialized, or when
        /// the game id is empty.
        /// </summary>
        private void InitUnity () {
            if (Advertisement.isSupported) {
                if (!Advertisement.isInitialized && !String.IsNullOrEmpty (AdsConfig.UnityAdAppId)) {
                    Advertisement.Initialize (AdsConfig.UnityAdAppId);
                }
            }
        }

        /// <summary>
        /// Passes the ids of all AdColony settings, whatever their ad type, as zone ids in a single
        /// Configure call.
        /// </summary>
        private void InitAdColony () {
            if (!String.IsNullOrEmpty (AdsConfig.AdColonyAppId)) {
                AdColony.AppOptions appOptions = new AdColony.AppOptions ();
                appOptions.AdOrientation = AdColony.AdOrientationType.AdColonyOrientationAll;

                List<String> zones = new List<string> ();
                foreach (var setting in AdsConfig.UnitsSettings) {
                    if (setting.NetworkType == (AdsConfig.ADS_ADCOLONY)) {
                        zones.Add (setting.Id);
                    }
                }
                AdColony.Ads.Configure (AdsConfig.AdColonyAppId, appOptions, zones.ToArray ());
            }
        }

        /// <summary>
        /// The listener is registered by its GameObject name.
        /// </summary>
        private void InitAppLovin (GameObject listener) {
            if (!String.IsNullOrEmpty (AdsConfig.AppLovinAppId)) {
                AppLovin.InitializeSdk ();
                AppLovin.SetSdkKey (AdsConfig.AppLovinAppId);
                AppLovin.SetUnityAdListener (listener.name);
            }
        }

        /// <summary>
        /// The reward flag is checked every frame, while a preload pass runs only once real time
        /// passes NextUpdate; the timer is reset before the pass.
        /// </summary>
        void Update () {
            if (AdsHelper.DispatchReward) {
                DispatchRewards ();
            }
            if (Time.realtimeSinceStartup > NextUpdate) {
                ResetTimer ();
                UpdateInterval ();
            }
        }

        private void UpdateInterval () {
            TryPreloadByIndex ();
        }

        private bool IsAppLovinEventReady () {
            return String.IsNullOrEmpty (AppLovinEventId);
        }

        /// <summary>
        /// The callback is cleared after it runs so a reward fires once; the flag is cleared even
        /// when no callback is pending.
        /// </summary>
        private void DispatchRewards () {
            if (OnRewardedAction != null) {
                DebugMessage ("OnRewarded event listener triggered!");
                OnRewardedAction ();
                OnRewardedAction = null;
            }
            DispatchReward = false;
        }

        /// <summary>
        /// A position that has never been shown is never inside a zone.
        /// </summary>
        private bool IsInSaveZone (string zone = ZONE_DEFAULT) {
            bool isInZone = false;
            if (SafeZones.ContainsKey (zone)) {
                float time = SafeZones[zone];
                isInZone = Time.realtimeSinceStartup < time;
            }
            return isInZone;
        }

        /// <summary>
        /// Overwrites any earlier expiry for the same position.
        /// </summary>
        private void UseSaveZone (float timer = 10f, string zone = ZONE_DEFAULT) {
            SafeZones[zone] = Time.realtimeSinceStartup + timer;
        }
    }
}

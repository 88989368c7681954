/*
 * Rewarded unit on AppLovin's incentivized interstitial; readiness comes from
 * AppLovin.IsIncentInterstitialReady. Load and Show go ahead only when
 * AdsHelper.QueueAppLovinEvent accepts this Id, and a refused Show falls back to Load.
 */
using System.ComponentModel;
using Nordedor.Framework.Core.Singleton;

namespace Assets.Ads.rewarded
{

    public class AppLovinRewardedUnit : AdUnit
    {
        public AppLovinRewardedUnit(AdUnitSettings settings) : base(settings, AdType.Rewarded) { }

        public override void Show()
        {
            if (IsLoaded() && SingletonMono<AdsHelper>.Instance.QueueAppLovinEvent(settings.Id))
            { AppLovin.ShowRewardedInterstitial(); }
            else
            { Load(); return; }

            base.Show();
        }
        public override void Hide()
        {
            AdsHelper.Instance.DebugMessage("AppLovinRewardedUnit -> Hide() NOT IMPLEMENTED!");

            base.Hide();
        }
        public override void Load()
        {
            if (!CanBeLoaded()) return;

            if (!IsLoaded() && SingletonMono<AdsHelper>.Instance.QueueAppLovinEvent(settings.Id))
            {
                AdsHelper.Instance.DebugMessage($"Attemt to Load: {settings.TypeAd} ({settings.Id})");

                // The load call runs on a BackgroundWorker. base.Load follows RunWorkerAsync
                // without waiting for it, so the cooldown and request count start as soon as the
                // work is queued.
                using (BackgroundWorker backgroundLoader = new BackgroundWorker())
                {
                    backgroundLoader.DoWork += new DoWorkEventHandler(SpecificLoad);
                    backgroundLoader.RunWorkerAsync();
                }
            }
            else return;

            base.Load();
        }
        /// <summary>
        /// DoWork adapter; the sender and event arguments are ignored.
        /// </summary>
        private void SpecificLoad(object sender, DoWorkEventArgs e) { SpecificLoad(); }
        private static void SpecificLoad() { AppLovin.LoadRewardedInterstitial(null); }

        public override bool IsLoaded()
        { return AppLovin.IsIncentInterstitialReady(); }
        public override bool IsVisible()
        { return false; }
    }
}

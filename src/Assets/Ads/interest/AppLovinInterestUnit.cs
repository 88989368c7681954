/*
 * Interstitial unit on AppLovin that keeps no ad object; each readiness check asks
 * AppLovin.HasPreloadedInterstitial. Load preloads and Show displays only if
 * AdsHelper.QueueAppLovinEvent accepts this Id, and a refused or unready Show becomes a Load
 * attempt.
 */
using Nordedor.Framework.Core.Singleton;

namespace Assets.Ads.interest
{
    public class AppLovinInterestUnit : AdUnit
    {
        public AppLovinInterestUnit(AdUnitSettings settings) : base(settings, AdType.Intersticial) { }

        public override void Show()
        {
            if (IsLoaded() && SingletonMono<AdsHelper>.Instance.QueueAppLovinEvent(settings.Id))
            {
                AppLovin.ShowInterstitial();
            }
            else { Load(); return; }

            base.Show();
        }
        public override void Hide()
        {
            AdsHelper.Instance.DebugMessage("AppLovinInterestUnit -> Hide() NOT IMPLEMENTED!");

            base.Hide();
        }
        public override void Load()
        {
            if (!CanBeLoaded()) return;

            if (!IsLoaded() && SingletonMono<AdsHelper>.Instance.QueueAppLovinEvent(settings.Id))
            {
                AppLovin.PreloadInterstitial();
            }
            else return;

            base.Load();
        }

        public override bool IsLoaded()
        { return AppLovin.HasPreloadedInterstitial(); }
        /// <summary>
        /// Always false here, so the base visible flag set by OnShowed is not consulted.
        /// </summary>
        public override bool IsVisible()
        { return false; }
    }
}

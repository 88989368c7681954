/*
 * Interstitial unit on Unity Ads, identified by its placement Id. Readiness comes from
 * Advertisement.IsReady, so Load sends nothing: it calls OnLoaded when the placement is already
 * ready and restarts the cooldown. Show passes a fresh ShowOptions whose callback maps Failed to
 * OnLoadFailed, and Skipped or Finished to OnClosed. Each of these may be followed by
 * AdsHelper.ResetTimer.
 */
using Nordedor.Framework.Core.Singleton;
using UnityEngine.Advertisements;

namespace Assets.Ads.interest
{
    public class UnityInterestUnit : AdUnit
    {
        private ShowOptions options;
        public UnityInterestUnit(AdUnitSettings settings) : base(settings, AdType.Intersticial) { }

        private void AdCallbackhandler(ShowResult result)
        {
            if (result == ShowResult.Failed)
            {
                OnLoadFailed("ShowResult.Failed");

                if (AdsConfig.ReloadOnFail) SingletonMono<AdsHelper>.Instance.ResetTimer(AdsConfig.GracePeriod + 1);
            }
            else if (result == ShowResult.Skipped)
            {
                OnClosed();

                if (AdsConfig.ReloadOnClose) SingletonMono<AdsHelper>.Instance.ResetTimer(AdsConfig.GracePeriod + 1);
            }
            else if (result == ShowResult.Finished)
            {
                OnClosed();

                if (AdsConfig.ReloadOnClose) SingletonMono<AdsHelper>.Instance.ResetTimer(AdsConfig.GracePeriod + 1);
            }
        }

        public override void Show()
        {
            // Unlike the AdColony and AppLovin units, an unready Show just returns without trying
            // to load.
            if (IsLoaded())
            {
                options = new ShowOptions();
                options.resultCallback = AdCallbackhandler;

                Advertisement.Show(settings.Id, options);

                // OnShowed is called right after Advertisement.Show returns, not from a network
                // callback.
                OnShowed();
            }
            else { return; }

            base.Show();
        }
        public override void Hide()
        {
            AdsHelper.Instance.DebugMessage("UnityInterestUnit -> Hide() NOT IMPLEMENTED!");

            base.Hide();
        }

        public override void Load()
        {
            if (!CanBeLoaded()) return;
            if (IsLoaded()) OnLoaded();

            base.Load();
        }

        /// <summary>
        /// A null or empty Id counts as not ready without asking Unity Ads.
        /// </summary>
        public override bool IsLoaded()
        { return !string.IsNullOrEmpty(settings.Id) && Advertisement.IsReady(settings.Id); }
        public override bool IsVisible()
        { return !string.IsNullOrEmpty(settings.Id) && Advertisement.isShowing; }
    }
}

/*
 * Rewarded unit on Unity Ads. Readiness is Advertisement.IsReady for the placement Id, and Load
 * only calls OnLoaded if the placement is already ready, then restarts the cooldown. Show plays
 * the placement and calls OnShowed at once. The show callback decides the reward: only Finished
 * calls OnRewarded, which sets AdsHelper.DispatchReward.
 */
using Nordedor.Framework.Core.Singleton;
using UnityEngine.Advertisements;

namespace Assets.Ads.rewarded
{
    public class UnityRewardedUnit : AdUnit
    {
        private ShowOptions options;
        public UnityRewardedUnit(AdUnitSettings settings) : base(settings, AdType.Rewarded) { }

        private void AdCallbackhandler(ShowResult result)
        {
            if (result == ShowResult.Failed)
            {
                // A failed show is reported as a load failure, which shifts AdsHelper's index for
                // this ad type.
                OnLoadFailed("ShowResult.Failed");

                if (AdsConfig.ReloadOnFail) SingletonMono<AdsHelper>.Instance.ResetTimer(AdsConfig.GracePeriod + 1);
            }
            else if (result == ShowResult.Skipped)
            {
                // Skipping closes the ad without a reward.
                OnClosed();

                if (AdsConfig.ReloadOnClose) SingletonMono<AdsHelper>.Instance.ResetTimer(AdsConfig.GracePeriod + 1);
            }
            else if (result == ShowResult.Finished)
            {
                OnRewarded();

                if (AdsConfig.ReloadOnClose) SingletonMono<AdsHelper>.Instance.ResetTimer(AdsConfig.GracePeriod + 1);
            }
        }

        public override void Show()
        {
            // An unready placement returns silently, and no load is started.
            if (IsLoaded())
            {
                options = new ShowOptions();
                options.resultCallback = AdCallbackhandler;

                Advertisement.Show(settings.Id, options);

                OnShowed();
            }
            else { return; }

            base.Show();
        }
        public override void Hide()
        {
            AdsHelper.Instance.DebugMessage("UnityRewardedUnit -> Hide() NOT IMPLEMENTED!");

            base.Hide();
        }
        public override void Load()
        {
            if (!CanBeLoaded()) return;
            if (IsLoaded()) OnLoaded();

            base.Load();
        }
        public override bool IsLoaded()
        { return !string.IsNullOrEmpty(settings.Id) && Advertisement.IsReady(settings.Id); }
        public override bool IsVisible()
        { return !string.IsNullOrEmpty(settings.Id) && Advertisement.isShowing; }
    }
}

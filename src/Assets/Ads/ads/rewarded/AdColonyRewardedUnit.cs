/*
 * Rewarded unit built on AdColony's interstitial calls. The constructor hooks static AdColony
 * events, so every instance hears every zone's events, and each handler acts only when the zone id
 * equals settings.Id. Load requests an ad, the request callback stores it and calls OnLoaded, and
 * Show plays the stored ad. Opening calls OnShowed, closing calls OnClosed, and a successful
 * reward grant calls OnRewarded. After a failed load, a close or an expiry, AdsHelper.ResetTimer
 * may receive GracePeriod + 1, depending on ReloadOnFail and ReloadOnClose.
 */
using System.ComponentModel;
using AdColony;
using Nordedor.Framework.Core;

namespace Assets.Ads.ads.rewarded
{
    public class AdColonyRewardedUnit : AdUnit
    {
        /// <summary>
        /// Last ad AdColony returned for this zone. IsLoaded treats it as ready only while it
        /// exists and has not expired.
        /// </summary>
        private InterstitialAd rewardedAd;
        public AdColonyRewardedUnit(AdUnitSettings settings) : base(settings, AdType.Rewarded)
        {
            // Ad specific event fired when RequestInterstitialAd has returned a valid ad.
            AdColony.Ads.OnRequestInterstitial += HandleOnAdRequested;

            AdColony.Ads.OnExpiring += HandleOnAdExpiring;

            // Ad specific event fired when an ad has been closed by calling Close().
            AdColony.Ads.OnClosed += HandleOnAdClosed;

            // Ad specific event fired when an ad has been shown.
            AdColony.Ads.OnOpened += HandleOnAdOpened;

            // Ad specific event fired when RequestInterstitialAd has failed.
            AdColony.Ads.OnRequestInterstitialFailedWithZone += HandleOnAdLoadFailed;

            AdColony.Ads.OnRewardGranted += HandleOnRewardGranted;

        }

        private void HandleOnRewardGranted(string zoneId, bool success, string name, int amount)
        {
            if (zoneId == settings.Id)
            {
                // A grant reported with success false is ignored, so no reward is dispatched.
                if (success) OnRewarded();
            }
        }

        private void HandleOnAdExpiring(InterstitialAd obj)
        {
            // Expiry is gated by ReloadOnClose, not by a separate setting; with GracePeriod 5 the
            // timer gets 6.
            if (AdsConfig.ReloadOnClose && obj.ZoneId == settings.Id) AdsHelper.Instance.ResetTimer(AdsConfig.GracePeriod + 1);
        }

        private void HandleOnAdRequested(InterstitialAd requestedAd)
        {
            if (requestedAd.ZoneId == settings.Id)
            {
                rewardedAd = requestedAd;
                OnLoaded();
            }
        }

        private void HandleOnAdLoadFailed(string id)
        {
            if (id == settings.Id)
            {
                OnLoadFailed("HandleOnAdLoadFailed");

                if (AdsConfig.ReloadOnFail) AdsHelper.Instance.ResetTimer(AdsConfig.GracePeriod + 1);
            }
        }

        private void HandleOnAdOpened(InterstitialAd obj)
        {
            if (obj.ZoneId == settings.Id)
            {
                OnShowed();
            }
        }

        private void HandleOnAdClosed(InterstitialAd obj)
        {
            if (obj.ZoneId == settings.Id)
            {
                OnClosed();
                if (AdsConfig.ReloadOnClose) AdsHelper.Instance.ResetTimer(AdsConfig.GracePeriod + 1);
            }
        }

        public override void Show()
        {
            // Without a usable ad, Show starts a load and returns before base.Show, so the Show
            // log only follows a real ShowAd call.
            if (IsLoaded())
            {
                AdColony.Ads.ShowAd(rewardedAd);
            }
            else { Load(); return; }

            base.Show();
        }

        public override void Hide()
        {
            AdsHelper.Instance.DebugMessage("AdColonyInterestUnit -> Hide() NOT IMPLEMENTED!");

            base.Hide();
        }

        public override void Load()
        {
            // Order matters: the cooldown is checked first, and a request goes out only when no
            // valid ad is held. base.Load, which restarts the cooldown and counts the request,
            // runs only after a request.
            if (!CanBeLoaded()) return;

            if (!IsLoaded())
            {
                AdsHelper.Instance.DebugMessage($"Attemt to Load: {settings.TypeAd} ({settings.Id})");

                SpecificLoad(settings.Id);                                
            }
            else return;
            base.Load();
        }

        private void SpecificLoad(object sender, DoWorkEventArgs e) { SpecificLoad((string)e.Argument); }
        private void SpecificLoad(string unit) { AdColony.Ads.RequestInterstitialAd(unit, null); }

        public override bool IsLoaded()
        { return rewardedAd != null && !rewardedAd.Expired; }
        public override bool IsVisible()
        { return rewardedAd != null && base.IsVisible(); }
    }
}

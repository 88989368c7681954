/*
 * Interstitial unit on AdColony that requests, holds and shows one ad for its zone. The
 * constructor subscribes to static AdColony events, so each handler compares the event's zone id
 * with settings.Id before acting. A returned ad is stored and reported through OnLoaded. Open,
 * close and failure map to OnShowed, OnClosed and OnLoadFailed. A close, a failure or an expiry
 * may call AdsHelper.ResetTimer with GracePeriod + 1, under ReloadOnClose or ReloadOnFail.
 */
using AdColony;
using Nordedor.Framework.Core;

namespace Assets.Ads.interest
{
    public class AdColonyInterestUnit : AdUnit
    {
        /// <summary>
        /// IsLoaded and IsVisible both need this to be set, and an expired ad counts as not loaded.
        /// </summary>
        private InterstitialAd interstitialAd;
        public AdColonyInterestUnit(AdUnitSettings settings) : base(settings, AdType.Intersticial)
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
        }

        private void HandleOnAdExpiring(InterstitialAd obj)
        {
            if (AdsConfig.ReloadOnClose && obj.ZoneId == settings.Id) AdsHelper.Instance.ResetTimer(AdsConfig.GracePeriod + 1);
        }

        private void HandleOnAdRequested(InterstitialAd requestedAd)
        {
            if (requestedAd.ZoneId == settings.Id)
            {
                interstitialAd = requestedAd;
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
            // An unusable ad triggers Load and skips base.Show and its log.
            if (IsLoaded())
            {
                AdColony.Ads.ShowAd(interstitialAd);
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
            if (!CanBeLoaded()) return;

            // A request goes out only when no valid ad is held. The else return keeps base.Load
            // from restarting the cooldown or counting a request that was never sent.
            if (!IsLoaded())
            { AdColony.Ads.RequestInterstitialAd(settings.Id, null); }
            else return;
            
            base.Load();
        }

        public override bool IsLoaded()
        { return interstitialAd != null && !interstitialAd.Expired; }
        public override bool IsVisible()
        { return interstitialAd != null && base.IsVisible(); }
    }
}

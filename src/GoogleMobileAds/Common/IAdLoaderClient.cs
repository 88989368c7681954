using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Defines an ad loader client, which registers various ad types to find and provides an event
    /// to listen to ad load failures (OnAdFailedToLoad).
    /// </summary>
    public interface IAdLoaderClient
    {
        /// <summary>
        /// Loads an ad.
        /// </summary>
        /// 
        /// <param name="request">Request.</param>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Event raised if there is an error loading an ad.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Raised when a custom native template ad has loaded; load errors come through
        /// OnAdFailedToLoad.
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
    }
}

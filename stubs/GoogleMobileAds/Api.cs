// Stand-in for the Google Mobile Ads plug-in types that src/GoogleMobileAds/Common/IAdLoaderClient.cs
// names (AdRequest, AdFailedToLoadEventArgs, CustomNativeEventArgs): empty types, the game shows no AdMob ads.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }
}

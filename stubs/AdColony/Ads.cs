// Stand-in for the AdColony plug-in's static API (AdColony.Ads) and its InterstitialAd / AdOptions /
// AppOptions. No network: RequestInterstitialAd answers at once with OnRequestInterstitial and a fresh ad
// for the zone; ShowAd plays it at once: OnOpened, OnRewardGranted(zone, true, "", 1), OnClosed, and the
// ad is used up (Expired). The plug-in's enums (AdOrientationType ...) are in src/AdColony.
using System;

namespace AdColony
{
    public class InterstitialAd
    {
        public string ZoneId;
        public bool Expired;

        internal InterstitialAd(string zoneId)
        {
            ZoneId = zoneId;
        }
    }

    public class AdOptions
    {
    }

    public class AppOptions
    {
        // Typed System.Enum because the plug-in's AdOrientationType lives in src (built after the stubs).
        public Enum AdOrientation { get; set; }
    }

    public static class Ads
    {
        public static event Action<InterstitialAd> OnRequestInterstitial;
        public static event Action<string> OnRequestInterstitialFailedWithZone;
        public static event Action<InterstitialAd> OnOpened;
        public static event Action<InterstitialAd> OnClosed;
        public static event Action<InterstitialAd> OnExpiring;
        public static event Action<string, bool, string, int> OnRewardGranted;

        public static void Configure(string appId, AppOptions appOptions, params string[] zoneIds)
        {
            UnityEngine.Debug.Log("ads (AdColony): configured " + appId + " with " + zoneIds.Length + " zones");
        }

        public static void RequestInterstitialAd(string zoneId, AdOptions adOptions)
        {
            if (OnRequestInterstitial != null)
            {
                OnRequestInterstitial(new InterstitialAd(zoneId));
            }
        }

        public static void ShowAd(InterstitialAd ad)
        {
            if (ad == null || ad.Expired)
            {
                return;
            }
            ad.Expired = true;
            UnityEngine.Debug.Log("ads (AdColony): shown " + ad.ZoneId + ", rewarded");
            if (OnOpened != null)
            {
                OnOpened(ad);
            }
            if (OnRewardGranted != null)
            {
                OnRewardGranted(ad.ZoneId, true, "", 1);
            }
            if (OnClosed != null)
            {
                OnClosed(ad);
            }
        }
    }
}

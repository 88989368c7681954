/*
 * Holds process-wide settings for the ad layer: the network name constants that AdsHelper compares
 * against each unit's NetworkType, reload timing, per-network app ids, and the unit settings list
 * from which AdsHelper builds its ad cascade.
 */
namespace Assets.Ads
{
    using System;
    using System.Collections.Generic;
    using System.Security.Cryptography;

    public static class AdsConfig
    {
        public const String ADS_UNITY = "unity";
        public const String ADS_ADMOB = "admob";
        public const String ADS_ADCOLONY = "adcolony";
        public const String ADS_APPLOVIN = "applovin";
        public const String ADS_FACEBOOK = "facebook";
        public static bool DebugLog = false;

        public static bool ReloadOnClose = true;
        public static bool ReloadOnFail = false;
        public static float GracePeriod = 20;
        /// <summary>
        /// Seconds of real time between background preload passes; AdsHelper.ResetTimer uses this
        /// whenever no positive override is given.
        /// </summary>
        public static float ReloadInterval = 40;
       
        public static string UnityAdAppId = "YOUR_UNITY_ADS_GAME_ID";
        public static string AdMobAppId = "YOUR_ADMOB_APP_ID";
        public static string FacebookAppId;
        public static string AdColonyAppId = "YOUR_ADCOLONY_APP_ID";
        public static string AppLovinAppId = "YOUR_APPLOVIN_SDK_KEY";

        /// <summary>
        /// AdsHelper sorts this list by Priority before creating units, and it drops any entry
        /// whose ad type and network pair has no matching unit class.
        /// </summary>
        public static List<AdUnitSettings> UnitsSettings = new List<AdUnitSettings>() {
            new AdUnitSettings("rewardedVideo", AdType.Rewarded, 0, ADS_UNITY),
        };
    }
}

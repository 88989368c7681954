using UnityEngine;

namespace GoogleMobileAds.Api
{
    // Describes the types of ads the NativeExpressAdView can load.
    public enum NativeAdType
    {
        /// <summary>
        /// Template kinds the native ad view can load.
        /// </summary>
        CustomTemplate
    }
}

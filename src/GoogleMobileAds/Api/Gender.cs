/*
 * Ad targeting gender; Unknown comes first, so it is the default.
 */
using UnityEngine;

namespace GoogleMobileAds.Api
{
    // Ad Gender
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }
}

using UnityEngine;

namespace Assets.Ads
{
    /// <summary>
    /// The on-screen ads test panel that AdsHelper adds when AdsConfig.DebugLog is on; with no
    /// drawing here it only marks that the ads run in debug mode.
    /// </summary>
    public class AdsTesterGui : MonoBehaviour
    {
    }
}

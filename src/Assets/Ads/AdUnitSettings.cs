/*
 * Holds one unit's configuration (placement Id, ad type, priority and network name), all set
 * together by the constructor.
 */
namespace Assets.Ads
{
    public class AdUnitSettings
    {
        public string Id;
        public AdType TypeAd;
        public int Priority;

        public string NetworkType;

        public AdUnitSettings(string id, AdType type, int priority, string networkType)
        {
            Id = id; TypeAd = type; Priority = priority;
            NetworkType = networkType;
        }
    }
}

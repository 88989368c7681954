/*
 * Ad formats; Interest aliases Intersticial, both equal to zero.
 */
namespace Assets.Ads
{
    public enum AdType
    {
        Intersticial = 0,
        Rewarded = 1,
        Banner = 2,
        BannerSmart = 3,
        Interest = Intersticial
    }
}

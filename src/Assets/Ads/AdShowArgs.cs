using System;

namespace Assets.Ads
{
    /// <summary>
    /// Which ad was shown, by which unit, and for what.
    /// </summary>
    public class AdShowArgs : EventArgs
    {
        public AdType Type;
        public string Id;
        public string Source;
    }
}

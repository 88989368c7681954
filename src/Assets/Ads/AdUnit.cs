/*
 * Base for every network-specific ad unit: it keeps the loaded and visible flags, the request,
 * load and show counters, and a load cooldown. Subclasses override Load, Show and IsLoaded to talk
 * to their network, and send that network's callbacks into the internal On* methods. Those methods
 * update the flags and counters and tell AdsHelper to shift or reset the index for the ad type. A
 * subclass Load is expected to call CanBeLoaded first and to call base.Load only after a request
 * goes out, so the cooldown and request count follow real requests.
 */
using UnityEngine;
using Nordedor.Framework.Core;

namespace Assets.Ads
{
    public abstract class AdUnit
    {
        internal AdUnitSettings settings;
        private bool isLoaded;
        private bool isVisible;
        /// <summary>
        /// Time, in realtimeSinceStartup seconds, before which CanBeLoaded refuses. It starts at 0,
        /// so the first load is allowed.
        /// </summary>
        private float gracePeriod;

        private int requested;
        private int loaded;
        private int showed;

        protected AdUnit(AdUnitSettings config, AdType type)
        {
            settings = config;
        }

        public void DebugDetails(string header)
        {
            if (!AdsConfig.DebugLog) return;
            AdsHelper.Instance.DebugMessage($"{header} [{settings.NetworkType} - {settings.TypeAd}] {settings.Id} | LOADED: {IsLoaded()} | VISIBLE: {IsVisible()} | LOADRATIO: {LoadedRatio():0.00} | SHOWRATIO: {ShownRatio():0.00}");
        }

        public int Requested() { return this.requested; }
        public int Loaded() { return this.loaded; }
        public int Showed() { return this.showed; }

        /// <summary>
        /// Requested is clamped to at least 1, so an unused unit gives 0 instead of dividing by
        /// zero; for example, 3 loads out of 4 requests gives 0.75.
        /// </summary>
        public float LoadedRatio()
        { return loaded / Mathf.Max(1, (float)requested); }
        public float ShownRatio()
        { return showed / Mathf.Max(1, (float)loaded); }

        public virtual void Show()
        { AdsHelper.Instance.DebugMessage($"Show: {settings.TypeAd} ({settings.Id})"); }
        public virtual void Hide()
        {
            this.isVisible = false;

            AdsHelper.Instance.DebugMessage($"Hide: {settings.TypeAd} ({settings.Id})");
        }
        public virtual void Load()
        {
            AdsHelper.Instance.DebugMessage($"Load: {settings.TypeAd} ({settings.Id})");
            // Starts the cooldown: with GracePeriod 5 at time 100, CanBeLoaded stays false until
            // the clock passes 105.
            this.gracePeriod = Time.realtimeSinceStartup + AdsConfig.GracePeriod;
            this.requested++;
        }

        public virtual bool IsLoaded()
        { return isLoaded; }
        public virtual bool IsVisible()
        { return isVisible; }
        public virtual int Size()
        { return 0; }

        internal bool CanBeLoaded()
        {
            bool canBeLoaded = Time.realtimeSinceStartup > this.gracePeriod;
            if (!canBeLoaded) AdsHelper.Instance.DebugMessage($"CannotBeLoaded: {settings.TypeAd} ({settings.Id}) | {(gracePeriod - Time.realtimeSinceStartup)}s remaining");
            return canBeLoaded;
        }

        internal void OnLoaded()
        {
            this.isLoaded = true;

            AdsHelper.Instance.DebugMessage($"OnLoaded: {settings.TypeAd} ({settings.Id})");

            this.loaded++;
        }
        internal void OnLoadFailed(string reason)
        {
            this.isLoaded = false;

            AdsHelper.Instance.DebugMessage($"OnLoadFailed: {settings.TypeAd} ({settings.Id}) : {reason}");

            // A failed load moves AdsHelper's index for this ad type, while OnShowed resets it.
            AdsHelper.Instance.ShiftIndex(settings.TypeAd);
        }
        internal void OnShowed()
        {
            this.isVisible = true;
            
            
            AdsHelper.Instance.DebugMessage($"OnShowed: {settings.TypeAd} ({settings.Id})");
            AdsHelper.Instance.ResetIndex(settings.TypeAd);
            
            this.showed++;
        }
        internal void OnClosed()
        {
            // Closing and rewarding both end in OnShown, which clears both base flags, so the base
            // unit reports not loaded until OnLoaded runs again.
            OnShown();

            AdsHelper.Instance.DebugMessage($"OnClosed: {settings.TypeAd} ({settings.Id})");
        }
        internal void OnRewarded()
        {
            OnShown();
                       
            AdsHelper.DispatchReward = true;
        }
        internal void OnShown()
        {
            this.isVisible = false;
            this.isLoaded = false;
        }
    }
}

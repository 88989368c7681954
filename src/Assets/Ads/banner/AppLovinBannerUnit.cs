/*
 * Banner unit over AppLovin's single ad view. Load sends no network request; once the cooldown
 * allows, it marks the unit loaded through OnLoaded. Show and Hide call AppLovin only when
 * AdsHelper.QueueAppLovinEvent accepts this unit's Id, and a refused Show falls back to Load.
 */
using Nordedor.Framework.Core.Singleton;
using UnityEngine;

namespace Assets.Ads.banner
{
    public class AppLovinBannerUnit : AdUnit
    {
        public AppLovinBannerUnit(AdUnitSettings settings) : base(settings, AdType.Banner) { AppLovin.SetAdPosition(-10000, -50000); }

        public override void Show()
        {
            if (IsLoaded() && SingletonMono<AdsHelper>.Instance.QueueAppLovinEvent(settings.Id))
            {
                AppLovin.ShowAd();
            }
            else { Load(); return; }

            base.Show();
        }
        public override void Hide()
        {
            if (IsVisible() && SingletonMono<AdsHelper>.Instance.QueueAppLovinEvent(settings.Id))            
            AppLovin.HideAd();

            base.Hide();
        }
        public override void Load()
        {
            if (!CanBeLoaded()) return;

            if (!IsLoaded())
            { OnLoaded(); }
            else return;

            base.Load();
        }

        public override int Size()
        {
            // Reports 90 only while the base visible flag is true; OnShowed sets that flag, and
            // Hide or OnShown clears it.
            return IsVisible() ? 90 : 0;
        }

        public override bool IsLoaded()
        { return base.IsLoaded(); }
        public override bool IsVisible()
        { return base.IsVisible(); }
    }
}

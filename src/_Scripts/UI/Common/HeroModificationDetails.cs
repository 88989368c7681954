/*
 * Hero editing view that fills the header, level, abilities, type icon and stat panel from one
 * hero. When the stat panel reports an addition, AddStat applies it to the stored hero, redraws
 * everything and raises OnStatAdd with the hero as sender. SetDetails must therefore run first.
 */
using _Scripts.Players;
using System;
using _Scripts.Timers;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.UI.Common
{
    public class HeroModificationDetails : MonoBehaviour
    {
        public FractionHeroHeader HeroHeader;

        public HeroLevelDetails LevelDetails;

        public HeroLevelUpStatsPanel LevelUpStats;

        public AbilitiesPanel Abilities;

        public Image HeroType;

        public event EventHandler<HeroManaTimer> OnManaFillClick;

        public event EventHandler<int> OnStatAdd;

        private IPlayerHero hero;

        void Start()
        {
            this.LevelUpStats.OnStatAdd += AddStat;
        }

        private void AddStat(object sender, int stat)
        {
            // Redrawing after the stat is applied refreshes the remaining point count and every
            // dependent value.
            this.hero.AddStat(stat);
            SetDetails(this.hero);
            this.OnStatAdd?.Invoke(this.hero, stat);
        }

        public void SetDetails(IPlayerHero hero)
        {
            this.hero = hero;
            this.HeroHeader.SetHero(hero, 0);
            this.LevelDetails.SetHero(hero);
            this.Abilities.Create(hero.GetAbilitiesList());
            this.HeroType.sprite = hero.Hero.Type.Icon;
            // Addition controls are enabled only while points remain, so spending the last point
            // turns them off on the redraw.
            this.LevelUpStats.SetStats(hero, hero.StatsToDistribute > 0);
        }
    }
}

/*
 * Summarises a hero. SetHero stores it and fills the header as player 0, the stat panel and the
 * army list from the hero's unit stacks. Click raises OnClick with the stored hero, so SetHero
 * must come first.
 */
using System;
using _Scripts.Players;
using _Scripts.Units;
using UnityEngine;

namespace _Scripts.UI.Common
{
    public class HeroDetailsPanel : MonoBehaviour
    {
        public FractionHeroHeader HeroHeader;

        public HeroStatsPanel HeroStats;

        public ArmyPanel HeroArmy;

        public event EventHandler<IPlayerHero> OnClick;

        private IPlayerHero hero;

        public void SetHero(IPlayerHero hero)
        {
            this.hero = hero;
            this.HeroHeader.SetHero(hero, 0);
            HeroStats.SetStats(hero);
            HeroArmy.Create(hero.GetArmy<_Scripts.Units.UnitStack, UnitTemplate>().Army);
        }

        public void Click()
        {
            OnClick?.Invoke(this, this.hero);
        }
    }
}

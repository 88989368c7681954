/*
 * Drives hero mana regeneration through a HeroManaManager. The constructor subscribes to its timer
 * updates, and each update adds mana to the hero it names. RefreshManaFill starts fill timers for
 * heroes below their maximum, and PauseHeroManaFill halts running ones. Fill cost and time come
 * from the hero configuration.
 */
using System.Collections.Generic;
using _Scripts.Cards;
using _Scripts.Game;
using _Scripts.Timers;
using Nordedor.Framework.Core;
using Nordedor.Framework.Core.ComponentService;
using Nordedor.Framework.Core.ServiceLocator;

namespace _Scripts.Players
{
    public class PlayerHeroManaDetails
    {
        private HeroManaManager manaManager;
        private ScriptableConfiguration Configuration;
        private PlayerDetails player;

        public PlayerHeroManaDetails(HeroManaManager healthManager, ScriptableConfiguration configuration, PlayerDetails details)
        {
            this.manaManager = healthManager;
            this.Configuration = configuration;
            player = details;
            // This subscription is what turns timer ticks into mana, and every constructed
            // instance adds its own handler.
            manaManager.OnTimerUpdate += OnHeroManaUpdate;
        }

        /// <summary>
        /// Timer ticks add to the hero the timer was started for; zero or negative amounts are
        /// ignored.
        /// </summary>
        private void OnHeroManaUpdate(object sender, ManaTimerUpdateParams manaParams)
        {
            if (manaParams.ManaAmount > 0)
            {
                manaParams.Hero.CurrentMana += manaParams.ManaAmount;
            }
        }

        public void RefreshManaFill(CardsPlayerHero hero)
        {
            RefreshManaFill(new List<CardsPlayerHero>() { hero });
        }

        public void RefreshManaFill(List<CardsPlayerHero> heroes)
        {
            foreach (var hero in heroes)
            {
                if (hero.CurrentMana < hero.MaxMana)
                {
                    // A timer is added only when none is filling or the existing one is paused; a
                    // running timer is left as is.
                    if (manaManager.IsManaFilling(hero) == false || manaManager.IsManaFillingPaused(hero))
                    {
                        manaManager.AddHeroManaToFill(hero, Configuration.HeroConfig.GetManaFillCost(hero),
                            Configuration.HeroConfig.GetManaFillTime(hero));
                    }
                }
            }
            // Resume runs once after the loop, even when the list is empty or no timer was added.
            manaManager.Resume();
        }

        public void PauseHeroManaFill(CardsPlayerHero hero)
        {
            PauseHeroManaFill(new List<CardsPlayerHero>() { hero });
        }

        public void PauseHeroManaFill(List<CardsPlayerHero> heroes)
        {
            foreach (var hero in heroes)
            {
                // Heroes with no filling timer are skipped.
                if (manaManager.IsManaFilling(hero))
                {
                    manaManager.PauseTimer(hero);
                }
            }
        }

        public HeroManaTimer GetHeroManaFilling(IPlayerHero hero)
        {
            return manaManager.GetTimer(hero);
        }
    }
}

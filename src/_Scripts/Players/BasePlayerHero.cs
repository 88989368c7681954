/*
 * Holds a hero's progression state (level, experience, unspent stat points, spell book and army)
 * and derives combat values from the hero's stats and the army's makeup. Derived properties are
 * recomputed on every read, so stat changes made through AddStat take effect at once. AddStat
 * spends one point and raises OnHeroStatsChange for listeners. Subclasses supply the concrete army
 * type and decide how dead units are cleared.
 */
using _Scripts.Cards;
using _Scripts.Fractions;
using _Scripts.Heroes;
using _Scripts.Spells;
using _Scripts.Units;
using System;
using System.Collections.Generic;
using System.Linq;
using External_Assets.TBS_Framework.Scripts.Units;
using Nordedor.Framework.Core.Serialization;
using Nordedor.Framework.Spells;
using UnityEngine;


namespace _Scripts.Players
{
    [Serializable]
    public abstract class BasePlayerHero<S,T,A> : IPlayerHero where S: IUnitStack<T> where T : IUnitTemplate
        where A: IUnitArmy<S,T>,new()
    {
        [SerializeField]
        private Hero hero;

        [SerializeField]
        private int level;
        [SerializeField]
        private int experience;

        [SerializeField]
        private int statsToDistribute;

        public A Units= new A();
        
        public event EventHandler<PlayerHeroChange> OnHeroStatsChange;

        [SerializeField]
        private SpellBook spells = new SpellBook();

        /// <summary>
        /// Leadership adds 0.01 per point on top of the army's fraction bonus; for example,
        /// Leadership 5 with a single-fraction army gives 0.05 + 0.1 = 0.15.
        /// </summary>
        public float Morale=>0f + Hero.Stats.Leadership * .01f + GetArmyMorale();

        /// <summary>
        /// Levels 0 and 1 give 2 and level 6 gives 5; level 12 and above is capped at 8.
        /// </summary>
        public int SpellCount => Mathf.Clamp(Level / 2 + 2, 2, 8);

        /// <summary>
        /// Level 0 gives 4 and level 6 reaches the cap of 6; the floor of 3 only comes into play
        /// for levels of -3 or below.
        /// </summary>
        public int ArmySize => Mathf.Clamp(Level / 3 + 4, 3, 6);

        public float AttackBonus => (hero.Stats.Attack) * 5;

        public float DefenseBonus => (hero.Stats.Defense) * 5;

        public int MaxMana => 10 + hero.Stats.Magic * 2;

        public int CurrentMana { get; set; }

        /// <summary>
        /// Luck 10 gives a 0.05 chance.
        /// </summary>
        public float CriticatlChance => 0f + hero.Stats.Luck * .005f;

        public Hero Hero
        {
            get => hero;
            set => hero = value;
        }

        public int Level
        {
            get => level;
            set => level = value;
        }

        public int Experience
        {
            get => experience;
            set => experience = value;
        }

        public int StatsToDistribute
        {
            get => statsToDistribute;
            set => statsToDistribute = value;
        }

        public SpellBook Spells
        {
            get => spells;
            set => spells = value;
        }

        public List<HeroUnitAbility> Abilities => Hero.GetAbilities(level);

        public bool IsMaxLevel => Level >= Hero.MaxLevel;

        /// <summary>
        /// This works only when A implements IUnitArmy&lt;S1,T1&gt;; otherwise the cast throws
        /// InvalidCastException.
        /// </summary>
        public IUnitArmy<S1, T1> GetArmy<S1, T1>() where S1 : IUnitStack<T1> where T1 : IUnitTemplate
        {
            return (IUnitArmy<S1, T1>)Units;
        }

 

        public List<Ability> GetAbilitiesList()
        {
            // Lists every level-based ability and marks it locked while its unlock level is above
            // the current level; for example, level 3 against unlock level 5 is locked.
            return hero.LevelBasedAbilities.Select(x => new Ability()
            {
                Id = x.Ability.name,
                Description = x.Ability.Description,
                Icon = x.Ability.Icon,
                Name = x.Ability.Name,
                UnlockLevel = x.Level,
                Locked = x.Level>Level
            }).ToList();
        }

        /// <summary>
        /// Stat numbers 1 to 5 map to Attack, Defense, Luck, Leadership and Magic. Any other number
        /// changes no stat but still spends a point and raises the event.
        /// </summary>
        public void AddStat(int statNumber)
        {
            switch (statNumber)
            {
                case 1:
                    Hero.Stats.Attack++;
                    break;
                case 2:
                    Hero.Stats.Defense++;
                    break;
                case 3:
                    Hero.Stats.Luck++;
                    break;
                case 4:
                    Hero.Stats.Leadership++;
                    break;
                case 5:
                    Hero.Stats.Magic++;
                    break;
            }

            StatsToDistribute--;
            OnHeroStatsChange?.Invoke(this,new PlayerHeroChange(){Hero = this,StatChanged = statNumber});
        }

        private float GetArmyMorale()
        {
            // One distinct fraction gives +0.1, three or more give -0.1, and two give 0. An empty
            // army counts zero fractions and also gives 0.
            var fractions = Units.Army.Select(x => x.UnitTemplate.UnitFraction).Distinct().Count();

            if (fractions == 1)
            {
                return 0.1f;
            }
            else if (fractions >= 3)
            {
                return  -0.1f;
            }

            return 0;
        }
        public abstract void ClearDeadUnits();
    }


}

/*
 * Runtime hero contract that wraps a Hero with settable level, experience, unspent stats, current
 * mana and spell book. Its derived read-only values cover spell count, army size, morale, max
 * mana, critical chance, bonuses and max-level state. AddStat spends stats, ClearDeadUnits prunes
 * the army, and OnHeroStatsChange reports changes.
 */
using _Scripts.Heroes;
using _Scripts.Spells;
using _Scripts.Units;
using System.Collections.Generic;
using _Scripts.Cards;
using System;

namespace _Scripts.Players
{
    public interface IPlayerHero
    {
        Hero Hero { get; }
        int Level { get; set; }
        int Experience { get; set; }
        int StatsToDistribute { get; set; }
        int SpellCount { get; }
        int ArmySize { get; }
        float Morale { get; }
        int MaxMana { get; }
        /// <summary>
        /// CurrentMana is settable but MaxMana is read-only; the contract does not clamp one to the
        /// other.
        /// </summary>
        int CurrentMana { get; set; }
        float CriticatlChance { get;}
        float AttackBonus { get; }
        float DefenseBonus { get; }
        bool IsMaxLevel { get; }
        SpellBook Spells { get; set; }
        List<HeroUnitAbility> Abilities { get; }

        void ClearDeadUnits();
        /// <summary>
        /// Takes an int stat number rather than an enum.
        /// </summary>
        void AddStat(int statNumber);    
        event EventHandler<PlayerHeroChange> OnHeroStatsChange;
        /// <summary>
        /// Generic army access; S must be a stack of T, and T must be an IUnitTemplate.
        /// </summary>
        IUnitArmy<S, T> GetArmy<S, T>() where S : IUnitStack<T> where T : IUnitTemplate;
        List<Ability> GetAbilitiesList();
    }
}

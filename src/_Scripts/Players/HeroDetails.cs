/*
 * Serializable saved hero: name, level, experience, stats, unspent stat points, current mana,
 * spell ids and unit positions.
 */
using System.Collections.Generic;
using _Scripts.Heroes;

namespace _Scripts.Players
{
    [System.Serializable]
    public struct HeroDetails
    {
        public string HeroName;
        public int Level;
        public int Experience;
        public HeroStats Stats;
        public int StatsToDistribute;
        public int CurrentMana;
        /// <summary>
        /// Spells holds int ids, while Units holds CardPosition pairs of card id and index.
        /// </summary>
        public List<int> Spells;
        public List<CardPosition> Units;        
    }
}

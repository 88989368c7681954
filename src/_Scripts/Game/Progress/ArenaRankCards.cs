/*
 * Serializable lists of unit, spell and hero cards tied to one arena Rank value, each edited
 * through a BetterList inspector list.
 */
using System;
using System.Collections.Generic;
using _Scripts.Heroes;
using _Scripts.Spells;
using _Scripts.Units;
using Nordedor.Framework.Core.EditorAtributes;

namespace _Scripts.Game.Progress
{
    [Serializable]
    public class ArenaRankCards
    {
        
        public int Rank;
        [BetterList] public List<UnitTemplateCard> UnitCards;
        [BetterList] public List<HeroSpell> SpellCards;
        [BetterList] public List<Hero> HeroCards;
        
    }
}

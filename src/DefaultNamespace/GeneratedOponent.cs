/*
 * Plain data holder grouping an opponent hero, an int-to-int CardLevels map and a float cast
 * chance.
 */
using System.Collections.Generic;
using _Scripts.Cards;
using _Scripts.Heroes;

namespace DefaultNamespace
{
    public class GeneratedOponent
    {
        public CardsPlayerHero OponentHero;
        public Dictionary<int, int> CardLevels;
        public float CastChance;
    }
}

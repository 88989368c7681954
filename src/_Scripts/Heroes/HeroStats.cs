/*
 * Serializable set of five integer hero attributes with a copying Clone method.
 */
using System;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.MetaCards;


namespace _Scripts.Heroes
{
    [Serializable]
    public class HeroStats
    {
        public int Attack;
        
        public int Defense;

        public int Luck;
        
        public int Leadership;
        
        public int Magic;

        /// <summary>
        /// Returns a new object with the same five values, so editing the copy leaves the source
        /// unchanged; Hero.Clone uses this for Stats and MaxsStats.
        /// </summary>
        public HeroStats Clone()
        {
            return new HeroStats()
            {
                Attack = Attack,
                Defense = Defense,
                Luck = Luck,
                Leadership = Leadership,
                Magic = Magic
            };
        }
    }
}

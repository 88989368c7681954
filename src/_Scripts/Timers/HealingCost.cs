/*
 * Serializable pairing of a card rarity with a float heal cost.
 */
using System;
using Nordedor.Framework.MetaCards;

namespace _Scripts.Timers
{
    [Serializable]
    public class HealingCost
    {
        public GameCardRarity Ratiry;
        public float HealCost;
    }
}

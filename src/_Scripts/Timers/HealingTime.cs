/*
 * Serializable pairing of a card rarity with a serializable time span.
 */
using System;
using Nordedor.Framework.Core.Serialization;

namespace _Scripts.Timers
{
    [Serializable]
    public class HealingTime
    {
        public Nordedor.Framework.MetaCards.GameCardRarity Ratiry;
        public SerializableTimeSpan Time;
    }
}

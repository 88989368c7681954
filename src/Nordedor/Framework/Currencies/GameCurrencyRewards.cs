/*
 * Serializable list of currency changes, buildable empty, from individual changes or from any
 * sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Nordedor.Framework.Currencies
{
    [Serializable]
    public class GameCurrencyRewards
    {
        public List<CurrencyChange> Rewards;

        public GameCurrencyRewards() { Rewards = new List<CurrencyChange>(); }
        /// <summary>
        /// ToList copies the given changes into a new list, so later edits to that list do not
        /// touch the source array or sequence.
        /// </summary>
        public GameCurrencyRewards(params CurrencyChange[] rewards) { Rewards = rewards.ToList(); }
        public GameCurrencyRewards(IEnumerable<CurrencyChange> collection) { Rewards = collection.ToList(); }
    }
}

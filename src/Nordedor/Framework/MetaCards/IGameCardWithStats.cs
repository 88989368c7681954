/*
 * Card with per-level stats of type T, which must derive from GameCardsStats.
 */
using System.Collections.Generic;
using Nordedor.Framework.Components.Panels;
using UnityEngine;

namespace Nordedor.Framework.MetaCards
{
    public interface IGameCardWithStats<T> : IGameCard where T : GameCardsStats
    {
        /// <summary>
        /// Returns the stats for a single level; GetStats returns the whole list.
        /// </summary>
        T GetCardStats(int level);

        List<T> GetStats();
    }
}

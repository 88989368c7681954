/*
 * Mutable per-card state: id, owned count and level.
 */
using Nordedor.Framework.MetaCards;
using UnityEngine;

namespace Nordedor.Framework.MetaCards
{
    public interface IGameCardDynamicStats
    {
        int Id { get; set; }
        int Count { get; set; }
        int Level { get; set; }
    }
}

/*
 * Settable upgrade figures: cards needed for the next level, cost and maximum level.
 */
using Nordedor.Framework.MetaCards;
using UnityEngine;

namespace Nordedor.Framework.MetaCards
{
    public interface IGameCardUpgrade
    {
        int CardsNeededForNextLevel { get; set; }
        int UpgradeCost { get; set; }
        int MaxLevel { get; set; }
    }
}

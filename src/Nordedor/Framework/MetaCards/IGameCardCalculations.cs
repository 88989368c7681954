/*
 * Card level math in which each method takes a card and a level and returns an int.
 */
using Nordedor.Framework.MetaCards;
using UnityEngine;

namespace Nordedor.Framework.MetaCards
{
    public interface IGameCardCalculations
    {
        /// <summary>
        /// These are plain ints with no stated level base, so callers must agree whether levels
        /// start at 0 or 1.
        /// </summary>
        int GetCardsNeededForLevel(IGameCard card, int cardLevel);

        int GetCardUpgradeCost(IGameCard card, int cardLevel);

        int GetCardMaxLevel(IGameCard card, int cardLevel);
    }
}

/*
 * An editor-created asset that holds upgrade tables by card rarity. For a card and a level, it
 * gives the cards needed, the upgrade cost and the rarity's maximum level. Each query first takes
 * the first rarity entry whose Rarity equals the card's rarity, then reads that entry's level
 * table. Level tables start at level 2, so a table's index 0 describes level 2.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Nordedor.Framework.MetaCards
{
    using Nordedor.Framework.Core.EditorAtributes;
    using System;

    [CreateAssetMenu(menuName = "Cards/Card Upgrade Details", fileName = "CardsUgradeDetails")]
    public class CardsUgradeDetails : ScriptableObject, IGameCardCalculations
    {
        [BetterList("Rarity {0}", "Rarity")]
        public List<RarityUpgradeDetails> RarityUpgrades;

        public int GetCardsNeededForLevel(IGameCard card, int cardLevel)
        {
            return GetUpgradeDetails(card.Rarity).GetLevelDetails(cardLevel).Count;
        }
        public int GetCardUpgradeCost(IGameCard card, int cardLevel)
        {
            return GetUpgradeDetails(card.Rarity).GetLevelDetails(cardLevel).Cost;
        }
        public int GetCardMaxLevel(IGameCard card, int cardLevel)
        {
            return GetUpgradeDetails(card.Rarity).MaxLevel;
        }
        private RarityUpgradeDetails GetUpgradeDetails(GameCardRarity rarity)
        {
            // First throws InvalidOperationException when no entry has this rarity; if two entries
            // share a rarity, the earlier one wins.
            return RarityUpgrades.First(x => x.Rarity == rarity);
        }
    }

    [System.Serializable]
    public class RarityUpgradeDetails
    {
        public GameCardRarity Rarity;
        public int MaxLevel;

        [BetterListOneLine(typeof(LevelUpgradeDetails), ElementLabel = "Level", IndexDecorator = typeof(Add2ToIndexAtributeDecorator))]
        public List<LevelUpgradeDetails> LevelDetails;

        /// <summary>
        /// Shifts the list index by 2 to match GetLevelDetails, so index 0 is labelled "Level 2".
        /// </summary>
        public static string GetLabel(int index)
        {
            return string.Format("Level {0}", index + 2);
        }

        public LevelUpgradeDetails GetLevelDetails(int level)
        {
            // Example: level 5 gives index 3. Levels below 2 clamp to the first entry and levels
            // past the table clamp to the last. An empty LevelDetails makes First or Last throw.
            var index = level - 2;
            if (index < 0) return LevelDetails.First();
            if (index >= LevelDetails.Count) return LevelDetails.Last();
            return LevelDetails[index];
        }
    }

    [System.Serializable]
    public class LevelUpgradeDetails
    {
        public int Count;
        public int Cost;
    }
}

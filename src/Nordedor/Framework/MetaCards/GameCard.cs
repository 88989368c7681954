/*
 * Defines a card with a rarity, name, icon and an array of stats with one entry per level.
 * Subclasses provide a type icon and a description. GetCardStats reads that array with 1-based
 * levels and clamps at the top. Example: with three entries, level 1 reads index 0 and levels 3
 * and above return the last entry. Level 0 or below indexes out of range and throws.
 */
using System.Collections.Generic;
using System.Linq;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Components.Panels;
using UnityEngine;

namespace Nordedor.Framework.MetaCards
{
    [System.Serializable]
    public abstract class GameCard<T> : IGameCardWithStats<T>
        where T : GameCardsStats
    {
        [SerializeField]
        private int id;
        [SerializeField]
        private GameCardRarity rarity;
        [SerializeField]
        private string name;
        [SerializeField]
        private Sprite icon;
        [SerializeField]
        [BetterList("Level {0}", "level")]
        private T[] CardLevelStats;

        public abstract Sprite TypeIcon { get; }
        public abstract string Description { get; }
        public int Id { get => id; set => id = value; }
        public GameCardRarity Rarity => rarity;
        public string Name => name;
        public Sprite Icon => icon;

        public List<T> GetStats()
        {
            // Copies the stats into a new list on every call.
            return CardLevelStats.ToList();
        }

        public virtual T GetCardStats(int level)
        {
            if (level >= CardLevelStats.Length)
                return CardLevelStats.Last();

            return CardLevelStats[level - 1];
        }
    }
}

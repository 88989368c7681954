/*
 * Serializable per-player card state: id, owned count and current level, the mutable counterpart
 * to a card's fixed definition.
 */
using UnityEngine;

namespace Nordedor.Framework.MetaCards
{
    [System.Serializable]
    public class GameCardDynamicStats : IGameCardDynamicStats
    {
        [SerializeField]
        private int id;
        [SerializeField]
        private int count;
        [SerializeField]
        private int level;

        public int Id { get => id; set => id = value; }
        public int Count { get => count; set => count = value; }
        public int Level { get => level; set => level = value; }
    }
}

/*
 * Base for one level's card stats, carrying its level number.
 */
using UnityEngine;

namespace Nordedor.Framework.MetaCards
{
    public abstract class GameCardsStats
    {
        [SerializeField]
        private int level;
        public int Level { get => level; set => level = value; }
    }
}

/*
 * A service asset that looks up card definitions by id from a dictionary built lazily from the
 * subclass's GetCards. Subclasses supply the stored per-card level and count, saving, and the
 * level-cost math. Stat lookups combine a card's stored level with its per-level stats list.
 * Upgrade increments the stored level, raises the static OnCardUpgrade event and saves the card.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Nordedor.Framework.MetaCards
{
    public abstract class GameCardScriptableService<T, U> : ScriptableObject, IGameCardsService<T, U>
        where T : IGameCardWithStats<U>
        where U : GameCardsStats
    {
        /// <summary>
        /// Filled on first access to Cards and never rebuilt, so later changes to what GetCards
        /// returns are not picked up.
        /// </summary>
        private Dictionary<int, T> cardCashe;

        /// <summary>
        /// A static event, shared by every service of the same T and U.
        /// </summary>
        public static event EventHandler<T> OnCardUpgrade;


        protected abstract List<T> GetCards();
        public abstract void SaveCard(IGameCardDynamicStats card);
        public abstract IGameCardDynamicStats GetCardDynamicStats(int cardId);
        public abstract IGameCardCalculations GetLevelCalculations();

        protected Dictionary<int, T> Cards
        {
            get
            {
                if (cardCashe == null)
                {
                    cardCashe = new Dictionary<int, T>();
                    foreach (var item in GetCards())
                    {
                        if (cardCashe.ContainsKey(item.Id))
                            throw new Exception($"Id duplicate {item.Id} card {item.Name} {item.Description}");

                        cardCashe.Add(item.Id, item);
                    }
                }
                return cardCashe;
            }
        }

        public virtual T GetCard(int cardId)
        {
            // An unknown id throws KeyNotFoundException.
            return Cards[cardId];
        }

        public virtual List<T> GetAllCards()
        {

            return Cards.Values.ToList();
        }

        /// <summary>
        /// Here the saved level is 1-based, so level 1 reads the first entry;
        /// past the end it returns the last.
        /// </summary>
        public virtual U GetCardStaticStats(T card)
        {
            var stats = GetCardDynamicStats(card.Id);

            // A stored level of 0 gives index -1 and throws.
            if (stats.Level - 1 >= card.GetStats().Count)
                return card.GetStats().Last();

            return card.GetStats()[stats.Level - 1];
        }

        public virtual U GetNextLevelCardStaticStats(T card)
        {
            var stats = GetCardDynamicStats(card.Id);

            // The stored level L used as an index reads the entry for level L+1. Example: with
            // three levels, level 2 reads index 2, and level 3 or above returns the last entry.
            if (stats.Level >= card.GetStats().Count)
                return card.GetStats().Last();

            return card.GetStats()[stats.Level];
        }

        public virtual int GetCardsNeededForLevel(T card, int level)
        {
            return GetLevelCalculations().GetCardsNeededForLevel(card, level);
        }

        public virtual int GetCardUpgradeCost(T card, int level)
        {
            return GetLevelCalculations().GetCardUpgradeCost(card, level);
        }

        public virtual void Upgrade(T card)
        {
            var toUpgrade = GetCardDynamicStats(card.Id);
            // No upper bound is checked here. The level can pass the last stats entry, and the
            // lookups then clamp to it.
            toUpgrade.Level++;

            // Listeners run before SaveCard, so they see the new level before it is saved.
            OnCardUpgrade?.Invoke(this, card);

            SaveCard(toUpgrade);
        }
    }
}

/*
 * Binds each not-owned card to a recycled locked tile and re-raises that tile's clicks through
 * OnCardClick.
 */
using System;
using Nordedor.Framework.Components.Panels;
using Nordedor.Framework.MetaCards;

namespace _Scripts.UI.Cards
{
    public class LockedCardsPanel : GenericRecyclablePrefabPanel<UnOwnedCard, LockedCardPrefab>
    {
        public event EventHandler<IGameCard> OnCardClick;
        protected override void UpdatePrefab(UnOwnedCard instance, LockedCardPrefab prefab)
        {
            prefab.SetCard(instance.Card);
            // Locked is the inverse of Unlocked, and the unlock rank is written only while the
            // card is locked.
            prefab.SetLocked(!instance.Unlocked, instance.UnlockRank);
        }

        protected override void SetupPrefab(UnOwnedCard instance, LockedCardPrefab prefab)
        {
            prefab.SetCard(instance.Card);
            prefab.SetLocked(!instance.Unlocked, instance.UnlockRank);
            // Only setup subscribes, so refreshing a tile through UpdatePrefab adds no second
            // handler.
            prefab.OnClick += CardClick;
        }

        /// <summary>
        /// Passes the clicked tile on as sender, along with its card.
        /// </summary>
        private void CardClick(object sender, IGameCard e)
        {
            OnCardClick?.Invoke(sender, e);
        }
    }
}

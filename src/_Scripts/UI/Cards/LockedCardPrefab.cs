/*
 * Draws one not-owned card tile. SetCard fills whichever visuals are assigned and keeps the card.
 * SetLocked toggles the lock overlay and its unlock rank. Click raises OnClick with the kept card.
 */
using System;
using TMPro;
using Nordedor.Framework.Components.Panels;
using Nordedor.Framework.MetaCards;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.UI.Cards
{
    public class LockedCardPrefab : MonoBehaviour, IIdentificable
    {
        public TextMeshProUGUI Caption;
        public Image TypeIcon;
        public Image UnitIcon;
        public Image Border;
        public GameObject LockedOverlay;
        public TextMeshProUGUI UnlockRank;
        public int Id { get; set; }
        public event EventHandler<IGameCard> OnClick;
        
        private IGameCard card;
        /// <summary>
        /// Caption, icons and border are optional and are skipped when unassigned, but card itself
        /// is read unguarded.
        /// </summary>
        public void SetCard(IGameCard card)
        {
            if (Caption != null)
            {
                Caption.text = card.Name;
            }
            if (TypeIcon != null)
            {
                TypeIcon.sprite = card.TypeIcon;
            }
            if (UnitIcon != null)
            {
                UnitIcon.sprite = card.Icon;
            }
            if (Border != null)
            {
                Border.color = card.Rarity.Color;
            }

            this.card = card;
        }

        /// <summary>
        /// When the card is unlocked, only the overlay is hidden, and the rank text keeps its
        /// previous value.
        /// </summary>
        public void SetLocked(bool locked, int unlockRank)
        {
            LockedOverlay.SetActive(locked);
            if (locked)
            {
                UnlockRank.text = unlockRank.ToString();
            }
        }

        /// <summary>
        /// Sends the card from the last SetCard call, or null if SetCard was never called.
        /// </summary>
        public void Click()
        {
            OnClick?.Invoke(this, card);
        }
    }
}

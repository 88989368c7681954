/*
 * Represents one slot that holds a single card. Filling it re-parents the card under the slot and
 * stores the slot's sibling position in the card's SlotIndex; emptying it resets that value to -1.
 */
using _Scripts.Cards;
using TMPro;
using Nordedor.Framework.Core.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.UI.FightDetailPopup
{
    public class CardSlot<T> : MonoBehaviour where T: SelectableCardPrefab, IRaycaster
    {
        public bool Locked;
        public bool Filled;

        [Space]
        public Image LockedBackground;
        public TextMeshProUGUI LockedText;

        T filledCard;

        public void FillSlot(T fillCard)
        {
            filledCard = fillCard;
            filledCard.transform.SetParent(this.transform);
            filledCard.transform.localPosition = Vector3.zero;
            filledCard.Raycast(true);
            fillCard.GetComponent<RectTransform>().SetFillParent();
            fillCard.transform.localScale = Vector3.one;
            // The slot's position among its siblings is its index, so slot order in the hierarchy
            // defines SlotIndex.
            fillCard.SlotIndex = base.transform.GetSiblingIndex();
            Filled = true;
        }

        public T FilledCard()
        {
            return filledCard;
        }

        /// <summary>
        /// Does not move the card; only the flag and the link to the card are cleared.
        /// </summary>
        public void EmptySlot()
        {
            Filled = false;
            if (filledCard)
            {
                filledCard.SlotIndex = -1;
                filledCard = null;
            }
        }
    }
}

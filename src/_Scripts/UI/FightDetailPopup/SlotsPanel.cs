/*
 * Manages a fixed list of card slots that can be locked, unlocked, filled and emptied, and reports
 * fills and empties through two delegate fields. Init sets the lock state of every slot from a
 * count, and the free-slot helpers only accept slots that are both unlocked and unfilled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using _Scripts.Cards;
using Nordedor.Framework.Core.Extensions;

namespace _Scripts.UI.FightDetailPopup
{
    public class SlotsPanel<T, P> : MonoBehaviour where T : CardSlot<P> where P : SelectableCardPrefab, IRaycaster
    {
        public List<T> Slots;
        public EventHandler<P> OnSlotFilled;
        public EventHandler<P> OnEmptied;

        public void Init(int unlockedSlots, int unlockBase, int unlockInterval)
        {
            for (int i = 0; i < Slots.Count; i++)
            {
                if (i < unlockedSlots)
                {
                    UnlockSlot(Slots[i]);
                }
                else
                {
                    // A locked slot gets an unlock value of interval times (index - base + 1);
                    // with base 2 and interval 5, slot index 3 shows 10. A value of zero or below
                    // leaves the locked text unchanged.
                    LockSlot(Slots[i], unlockInterval * (i - unlockBase + 1));
                }
            }
        }

        public void Clear()
        {
            for (int i = 0; i < Slots.Count; i++)
            {
                Slots[i].EmptySlot();
            }
        }

        public void UnlockSlot(T slot)
        {
            slot.Locked = false;
            slot.LockedBackground.gameObject.Deactivate();
        }

        public void LockSlot(T slot, int unlockValue = 0)
        {
            slot.Locked = true;
            slot.LockedBackground.gameObject.Activate();
            if (unlockValue > 0 && slot.LockedText != null)
            {
                slot.LockedText.text = unlockValue.ToString();
            }
        }

        public void FillSlot(T slot, P fillCard)
        {
            if (slot == null)
                return;

            slot.FillSlot(fillCard);
            // Raised after filling, with the card as the slot now reports it.
            OnSlotFilled?.Invoke(this, slot.FilledCard());
        }

        public T GetFreeSlot() => Slots.FirstOrDefault(x => !x.Locked && !x.Filled);

        public T GetSlot(int index)
        {
            if (index < Slots.Count && index >= 0)
                return Slots[index];

            // An index out of range gives null instead of throwing.
            return default(T);
        }

        public T GetSlot(P fillCard) => Slots.FirstOrDefault(x => x.FilledCard() == fillCard);

        public void EmptyFilledSlot(int index)
        {
            var slot = Slots[index];
            // OnEmptied is raised before EmptySlot, so handlers still receive the card that was in
            // the slot.
            OnEmptied?.Invoke(this, slot.FilledCard());
            slot.EmptySlot();
        }

        public void EmptyFilledSlot(T slot)
        {
            if (slot == null)
                return;

            OnEmptied?.Invoke(this, slot.FilledCard());
            slot.EmptySlot();
        }

        public bool HasFreeSlot() => Slots.Any(x => !x.Locked && !x.Filled);
    }
}

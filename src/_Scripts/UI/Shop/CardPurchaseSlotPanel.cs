/*
 * Creates SlotsCount card slots at Start and forwards their clicks through its own OnClick.
 * SlotsUnlocked decides which slots are locked. SetupOffers updates it, relocks the slots and
 * fills the unlocked ones with offers in list order.
 */
using System;
using System.Collections.Generic;
using _Scripts.Shop;
using Nordedor.Framework.Core.Helpers;
using TMPro;
using UnityEngine;

namespace _Scripts.UI.Shop
{
    public class CardPurchaseSlotPanel : MonoBehaviour
    {
        public CardPurchaseSlot Prefab;
        public int              SlotsCount;
        public int              SlotsUnlocked;
        public TextMeshProUGUI  RefreshTimer;

        public List<CardPurchaseSlot> Slots = new List<CardPurchaseSlot>();

        public event EventHandler<CardPurchaseSlot> OnClick;

        private void Start()
        {
            for (var i = 0; i < SlotsCount; i++)
            {
                var slot = Instantiate(Prefab, transform);
                slot.OnClick += OfferClick;
                Slots.Add(slot);
            }

            RefreshLocks();
        }

        void OfferClick(object sender, CardPurchaseSlot e)
        {
            OnClick?.Invoke(this, e);
        }

        public void RefreshLocks()
        {
            for (var i = 0; i < Slots.Count; i++)
            {
                var slot = Slots[i];
                // Indices from SlotsUnlocked upward are locked. Unlock level and cost grow by 5
                // and 500 per index past 2: with SlotsUnlocked 3, slot 3 shows arena 5 and cost
                // 500, and slot 4 shows arena 10 and cost 1000. A locked slot at index 2 or below
                // gets level 0, so its texts are not written.
                var isLocked = i > SlotsUnlocked - 1;
                var offsetLvl = i - 2;

                slot.SetLocked(isLocked, isLocked ? offsetLvl * 5 : 0, isLocked ? offsetLvl * 500 : 0);
            }
        }

        public void UpdateTimer(TimeSpan remainig)
        {
            RefreshTimer.text = DateTimeHelper.FormatTimeIntervalCountdown(remainig);
        }

        public void Refresh()
        {
            Slots.ForEach(x => x.Refresh());
        }

        public void SetupOffers(List<ShopCardOffer> fillUpdOffers, int unlockedSlots)
        {
            SlotsUnlocked = unlockedSlots;
            RefreshLocks();
            
            // Slots must already exist, which means Start has run, and fillUpdOffers needs at
            // least unlockedSlots entries.
            for (var i = 0; i < SlotsUnlocked; i++)
            {
                Slots[i].SetCard(fillUpdOffers[i]);
            }
        }
    }
}

/*
 * Generic panel that owns a fixed row of chest slots and persists their contents. Start
 * instantiates Slots copies of the slot prefab and wires their click and expire events, then loads
 * saved state and refreshes the views. Subclasses supply chest lookup by id, reward lists and the
 * unlock prompt. A chest enters through AddChest into the first unfilled slot. A click starts it
 * with OpenChest only while no other slot is active. It leaves through CollectChest once its timer
 * has expired or its speed-up cost is zero or less. Each fill increments, and each claim
 * decrements, the static ChestState.SlotsTaken.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nordedor.Framework.Currencies.ScriptableObjects;
using Nordedor.Framework.Core;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Persistence;
using Nordedor.Framework.Core.Serialization;
using Nordedor.Framework.Currencies;
using Nordedor.Framework.MetaRewards.Amounts;
using Nordedor.Framework.Utils.TimeManazment.TimedComponents;
using UnityEngine;
using UnityEngine.PlayerLoop;

namespace Nordedor.Framework.MetaRewards.RewardChest
{
    public class ChestArgs
    {
        public RewardChest Chest;
        public int SlotIndex;
    }
    
    
    public abstract class ChestSlotPanel<T,C> : PersistentMonoBehaviour<ChestSlots> where T : MonoChestSlot<C> where C : MonoChest
    {
        /// <summary>
        /// These events are static, so subscribers hear additions and openings from every panel
        /// instance.
        /// </summary>
        public static event EventHandler<ChestArgs> OnChestAdded;
        public static event EventHandler<ChestArgs> OnChestOpened;
        
        public int Slots;
        public T SlotPrefab;
        public GameCurrency ChestUnlockCurrency;

        private List<T> slots = new List<T>();
        
        

        protected abstract void PromtForUnlock(T slot);
        protected abstract List<RewardAmount> GetChestRewards(RewardChest chest);

        protected abstract RewardChest GetChestFromId(int chestId);

        public virtual void Start()
        {
            
            for (var i = 0; i < Slots; i++)
            {
                var slot = Instantiate(SlotPrefab, transform);
                // The Id becomes part of the slot's GetComponentId; for example, index 2 gives
                // Slot2.
                slot.SetId(String.Format("Slot{0}", i));
                slot.Index = i;
                slot.OnClick += OnChestClick;
                slot.OnExpire += OnChestExpire;
                slots.Add(slot);
            }

            // The slots must exist before Load, because OnLoaded indexes into the slots list by
            // saved position.
            Load();
            RefreshSlots();
        }

        public void AddChest(RewardChest newChest)
        {
            // If no slot is free, no event is raised and the chest is not placed.
            var freeeSlot = GetFree();
            if (freeeSlot != null)
            {
                FillSlot(freeeSlot, newChest);
                OnChestAdded?.Invoke(this, new ChestArgs(){Chest = newChest, SlotIndex = freeeSlot.Index});
            }
            RefreshSlots();
            Save();
        }

        public T GetSlot(int index)
        {
            if (index >= 0 && index < slots.Count)
            {
                return slots[index];
            }

            return null;
        }

        private void FillSlot(T freeeSlot, RewardChest newChest)
        {
            freeeSlot.Init(newChest, GetChestOpenTime(newChest));
            freeeSlot.SetUnlockPrice(ChestUnlockCurrency, GetChestUnlockPrice(newChest.Type));
            freeeSlot.Chest.gameObject.Activate();
            // The chest is marked ready for opening unless another slot is already opening and
            // this one has a positive speed-up cost.
            if (!ChestIsAlreadyOpening() || freeeSlot.SpeedUpCost <= 0)
            {
                freeeSlot.SetReadyForOpen();
            }

            ChestState.SlotsTaken++;
        }

        protected virtual void OnChestClick(object sender, C chest)
        {
            var clickedSlot = (T) sender;
            
            // Checks run in this order: a collectable chest (expired, or with no cost) is
            // collected; an opening slot prompts for paid unlock; an idle slot starts opening only
            // if no other slot is active, and otherwise prompts as well.
            if (clickedSlot.Expired || clickedSlot.SpeedUpCost <= 0)
            {
                CollectChest(chest, clickedSlot);
            }
            else if (clickedSlot.Active)
            {
                PromtForUnlock(clickedSlot);
            }
            else if (!ChestIsAlreadyOpening())
            {
                OpenChest(clickedSlot);
            }
            else
            {
                PromtForUnlock(clickedSlot);
            }
            
            RefreshSlots();
        }

        protected virtual void OpenChest(T slot)
        {
            slot.OpenChest();
            slot.SetUnlockPrice(ChestUnlockCurrency, GetChestUnlockPrice(slot.Chest.Chest.Type));
            Save();
        }

        protected virtual void CollectChest(C chest, T slot)
        {
            // The slot is cleared before Save, so the saved entry for this slot is empty.
            slot.OnColleted();
            ClaimRewards(chest);
            Save();
            OnChestOpened?.Invoke(this, new ChestArgs(){Chest = slot.Chest.Chest, SlotIndex = slot.Index});
        }

        protected void RefreshSlots()
        {
            foreach (var slot in slots)
            {
                // Every slot receives the same flag: whether any slot is currently active.
                slot.Refresh(ChestIsAlreadyOpening());
            }
        }

        protected virtual void OnChestExpire(object sender, C chest)
        {
            Save();
        }

        protected virtual T GetFree()
        {
            return slots.FirstOrDefault(x => !x.Filled);
        }

        private bool ChestIsAlreadyOpening()
        {
            return slots.Any(x => x.Active);
        }

        protected virtual void ClaimRewards(C chest)
        {
            chest.OnOpened();
            ChestState.SlotsTaken--;
        }

        protected virtual TimeSpan GetChestOpenTime(RewardChest newChest)
        {
            return newChest.Type.UnlockTime.TimeSpan;
        }

        protected virtual int GetChestUnlockPrice(RewardChestType newChest)
        {
            // The price is one plus the number of whole ten-minute blocks. A 25 minute unlock time
            // gives (int)2.5 + 1 = 3, 30 minutes gives 4, and 0 minutes gives 1.
            return (int)(newChest.UnlockTime.TimeSpan.TotalMinutes / 10) + 1;
        }

        protected virtual void OnSlotTimerSet(T slot)
        {
        }

        protected override void OnLoaded(ChestSlots loadeData)
        {
            // Saved entry i restores slot i, so the saved list must not be longer than the slots
            // list.
            for (int i = 0; i < loadeData.SlotData.Count; i++)
            {
                var slot = slots[i];
                var data = loadeData.SlotData[i];
                if (!data.IsEmpty)
                {
                    // Restoring goes through FillSlot, so loaded chests also increment
                    // ChestState.SlotsTaken.
                    FillSlot(slot, GetChestFromId(data.ChestId));
                    if (data.Unlocked)
                    {
                        slot.SlotExpired();
                    }

                    if (data.Active)
                    {
                        slot.Active = true;
                        // When InitTimer returns false, a timer for the chest type's full unlock
                        // time is started.
                        if (!slot.InitTimer())
                        {
                            slot.SetTimer(GetChestOpenTime(slot.Chest.Chest));
                        }

                        OnSlotTimerSet(slot);
                    }
                }
            }
        }

        protected override ChestSlots OnSave()
        {
            var data = new ChestSlots();
            data.SlotData = new List<ChestSlotData>();
            for (int i = 0; i < slots.Count; i++)
            {
                var slotData = new ChestSlotData()
                {
                    IsEmpty = !slots[i].Filled,
                    Active = slots[i].Active,
                    ChestId = slots[i].Filled ? slots[i].Chest.Chest.Id : 0,
                    SlotIndex = i,
                    Unlocked = slots[i].Filled && slots[i].Expired
                };
                data.SlotData.Add(slotData);
            }
            
            return data;
        }
    }

    public class ChestState
    {
        public static int SlotsTaken;
    }
}

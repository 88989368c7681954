/*
 * Timed slot that holds one chest view and drives its opening timer on top of TimedComponentBase.
 * Init fills the slot and stores the opening duration, and OpenChest marks it active and starts
 * the timer with that duration. Timer expiry clears Active and raises OnExpire. Chest clicks are
 * relayed upward through OnClick. When the chest reports it was opened, the slot hides and empties
 * itself if it is not active. Subclasses render the remaining time and cost and react to clicks
 * and collection.
 */
using System;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Serialization;
using Nordedor.Framework.Currencies.ScriptableObjects;
using Nordedor.Framework.Utils.TimeManazment.TimedComponents;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Nordedor.Framework.MetaRewards.RewardChest
{
    public abstract class MonoChestSlot<T> : TimedComponentBase where T : MonoChest
    {
        public event EventHandler<T> OnClick;
        public event EventHandler<T> OnExpire;

        public string Id;
        public int Index;

        public T Chest;
        public bool Filled = false;
        public bool Active;

        public int SpeedUpCost;

        private SerializableTimeSpan openingTime;

        /// <summary>
        /// A slot counts as expired only while it holds a chest that has been opened and the base
        /// timer has also run out.
        /// </summary>
        public override bool Expired => Filled && Chest.Open && base.Expired;

        private void Start()
        {
            // Subscribing in Start requires Chest to be assigned on the prefab before the slot
            // starts.
            Chest.OnChestClick += OnChestClick;
            Chest.OnChestOpened += OnChestOpened;
        }

        public virtual void SetId(string id)
        {
            Id = id;
        }

        public abstract override void UpdateRemainingTime(TimeSpan remaining);
        protected abstract void UpdateCost(int cost);
        protected abstract void ChestClick(T chest);
        protected abstract void ChestCollected(T chest);
        
        protected override string GetComponentId()
        {
            // Slots with the same object name differ only by Id, so Ids must be unique within one
            // panel.
            return gameObject.name + Id;
        }
        
        public virtual void Init(RewardChest chest, TimeSpan openTime)
        {
            Chest.Init(chest);
            Filled = true;
            openingTime = new SerializableTimeSpan(openTime);
        }

        public virtual void OpenChest()
        {
            Active = true;
            SetTimer(openingTime.TimeSpan);
        }

        private void OnChestClick(object sender, MonoChest chest)
        {
            ChestClick(Chest);
            OnClick?.Invoke(this, Chest);
        }

        public override void OnExpired()
        {
            Active = false;
            ChestExpired(Chest);
            base.OnExpired();
            OnExpire?.Invoke(this, Chest);
        }

        public virtual void OnColleted()
        {
            Active = false;
            Filled = false;
            ChestCollected(Chest);
        }

        public virtual void Refresh(bool openingInProgress)
        {
            
        }

        public virtual void SetReadyForOpen()
        {
        }

        public virtual void SlotExpired()
        {
        }

        public virtual void SetUnlockPrice(GameCurrency currency, int cost)
        {
            UpdateCost(cost);
        }

        private void OnChestOpened(object sender, RewardChest chest)
        {
            CleanupOnChestExpired();
        }

        protected virtual void CleanupOnChestExpired()
        {
            // On the collect path, OnColleted has already cleared Filled before the chest raises
            // OnChestOpened, so nothing happens here in that case.
            if (!Active && Filled)
            {
                Chest.gameObject.Deactivate();
                Filled = false;
            }
        }

        protected virtual void ChestExpired(T chest)
        {
            SlotExpired();
        }
    }
}

/*
 * Base chest view. Init assigns the chest and resets Open, and OnClick forwards a UI click through
 * OnChestClick. OnOpened sets Open before raising OnChestOpened with the chest data, which
 * MonoChestSlot listens to.
 */
using System;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Currencies.ScriptableObjects;
using Nordedor.Framework.MetaRewards.RewardChest;
using Nordedor.Framework.Utils.TimeManazment.TimedComponents;
using Nordedor.Framework.Utils.TimeManazment.TimeLock;
using UnityEngine;
using UnityEngine.UI;

namespace Nordedor.Framework.MetaRewards.RewardChest
{
    /// <summary>
    /// Clickable chest view; Open becomes true when the slot's timer finishes or the rewards are claimed.
    /// </summary>
    public abstract class MonoChest : MonoBehaviour
    {
        public event EventHandler<MonoChest> OnChestClick;
        public event EventHandler<RewardChest> OnChestOpened;
        
        public RewardChest Chest;
        public bool Open = false;


        public virtual void Init(RewardChest chest)
        {
            Chest = chest;
            // The reset keeps a reused view from reporting the previous chest as opened, since
            // MonoChestSlot.Expired requires Open.
            Open = false;
        }
        public void OnClick()
        {
            OnChestClick?.Invoke(this, this);
        }

        public void OnOpened()
        {
            Open = true;
            OnChestOpened?.Invoke(this, Chest);
        }
    }
}

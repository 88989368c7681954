/*
 * A chest view that shows the chest type's icon at full white tint on Init. It switches its
 * unlocking animation and effect on or off through AnimateUnlocking, which the chest slot view
 * calls as its state changes.
 */
using System;
using TMPro;
using Nordedor.Framework.Components;
using Nordedor.Framework.Components.DORDELIX;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Helpers;
using Nordedor.Framework.Currencies.ScriptableObjects;
using Nordedor.Framework.MetaRewards.RewardChest;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.Rewards
{
    public class HeroesChest : MonoChest
    {
        public Image ChestImage;
        public TransformAnimator ChestTransAnimator;
        public Transform UnlockingFX;

        public override void Init(RewardChest chest)
        {
            base.Init(chest);
            SetGraphic(chest.Type.Icon);
        }

        private void SetGraphic(Sprite graphic)
        {
            ChestImage.sprite = graphic;
            ChestImage.color = Color.white;
        }

        /// <summary>
        /// Turning off resets the animator to its default pose before disabling it, so the chest is
        /// not left mid-animation; an unassigned animator or effect is skipped.
        /// </summary>
        public void AnimateUnlocking(bool animate = false)
        {
            if (ChestTransAnimator != null)
            {
                if (!animate)
                {
                    ChestTransAnimator.ResetToDefault();
                }

                ChestTransAnimator.enabled = animate;
            }

            if (UnlockingFX != null)
            {
                UnlockingFX.gameObject.SetActive(animate);
            }
        }
    }
}

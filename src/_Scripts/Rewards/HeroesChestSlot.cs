/*
 * A chest slot view that drives the slot's countdown text, price label, button text, button colour
 * and chest animation through four states: ready to unlock, locked, unlocking with a speed-up
 * price, and finished. Each remaining-time update refreshes the countdown and derives the speed-up
 * price from the minutes left. Refresh picks the state from whether an opening is in progress, the
 * stored SpeedUpCost and the base Active flag. Button colours are kept as Vector4 presets and
 * applied to the DynamicMaterial.
 */
using System;
using TMPro;
using Nordedor.Framework.Components.DORDELIX;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Helpers;
using Nordedor.Framework.Currencies.ScriptableObjects;
using Nordedor.Framework.MetaRewards.RewardChest;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.Rewards
{
    public class HeroesChestSlot : MonoChestSlot<HeroesChest>
    {
        public Image SlotBackground;
        public TextMeshProUGUI Remainig;
        public TextMeshProUGUI UnlockPriceTime;
        public TextMeshProUGUI ButtonText;
        public DynamicMaterial ButtonDynaMat;
        /// <summary>
        /// x, y, z and w hold hue, brightness, brightness multiply and grey, in the order
        /// SetDynamicFromVector applies them.
        /// </summary>
        public Vector4 InitialDynaColor;
        public Vector4 UnlockingDynaColor;
        public Vector4 FinnishedDynaColor;
        public Image SpeedUpCurrency;

        public override void Init(RewardChest chest, TimeSpan openTime)
        {
            base.Init(chest,openTime);
            DisplayOpenTime(openTime);
        }

        public override void SetReadyForOpen()
        {
            ButtonText.text = "Unlock";
            UnlockPriceTime.gameObject.Deactivate();
            Chest.AnimateUnlocking(false);
            SetDynamicFromVector(ButtonDynaMat, InitialDynaColor);
            ButtonDynaMat.gameObject.GetComponent<DynamicMaterialAnimator>()._AutoAnimationBrightness = false;
        }

        public override void SetUnlockPrice(GameCurrency currency, int cost)
        {
            ButtonText.text = "Open for";
            SpeedUpCurrency.sprite = currency.Icon;
            base.SetUnlockPrice(currency, cost);
        }

        /// <summary>
        /// Also stores the cost in SpeedUpCost, which Refresh checks later; zero or less is shown
        /// as "free".
        /// </summary>
        protected override void UpdateCost(int cost)
        {
            UnlockPriceTime.gameObject.Activate();
            SpeedUpCost = cost;
            UnlockPriceTime.text = SpeedUpCost > 0 ? $"{cost}" : "free";
        }

        public override void UpdateRemainingTime(TimeSpan remaining)
        {
            Remainig.text = DateTimeHelper.FormatTimeIntervalCountdown((float) remaining.TotalSeconds);
            // The int cast binds before the division, so 25.5 minutes becomes 25 and then a cost
            // of 2; anything under 10 minutes gives 0, shown as "free".
            UpdateCost((int) remaining.TotalMinutes / 10);
        }

        public void DisplayOpenTime(TimeSpan openTime)
        {
            Remainig.text = DateTimeHelper.FormatTimeIntervalCountdown(openTime);
        }

        protected override void ChestCollected(HeroesChest chest)
        {
            Chest.gameObject.Deactivate();
            Cancel();
        }

        protected override void ChestClick(HeroesChest chest)
        {
        }

        public override void Refresh(bool openingInProgress)
        {
            // With no opening in progress, or once the speed-up cost has reached zero or less, the
            // slot shows the plain Unlock state and neither branch below runs.
            if (!openingInProgress||SpeedUpCost <= 0)
            {
                SetReadyForOpen();
                return;
            }

            // Inactive slots show Locked with the initial colour; the active slot shows the price
            // and starts the chest's unlocking animation.
            if (!Active)
            {
                ButtonText.text = "Locked";
                UnlockPriceTime.gameObject.Deactivate();
                Chest.AnimateUnlocking(false);
                SetDynamicFromVector(ButtonDynaMat, InitialDynaColor);
                ButtonDynaMat.gameObject.GetComponent<DynamicMaterialAnimator>()._AutoAnimationBrightness = false;
            }
            else
            {
                ButtonText.text = "Open for";
                UnlockPriceTime.gameObject.Activate();
                Chest.AnimateUnlocking(true);
                SetDynamicFromVector(ButtonDynaMat, UnlockingDynaColor);
                ButtonDynaMat.gameObject.GetComponent<DynamicMaterialAnimator>()._AutoAnimationBrightness = false;
            }
        }

        /// <summary>
        /// The only state here that turns on automatic brightness animation for the button.
        /// </summary>
        public override void SlotExpired()
        {
            Remainig.text = "Finished";
            ButtonText.text = "Open";
            Chest.AnimateUnlocking(false);
            SetDynamicFromVector(ButtonDynaMat, FinnishedDynaColor);
            ButtonDynaMat.gameObject.GetComponent<DynamicMaterialAnimator>()._AutoAnimationBrightness = true;
            // Chest.Open is set only here, once the timer has run out.
            Chest.Open = true;
            UnlockPriceTime.gameObject.Deactivate();
        }

        private Vector4 ConvertDynamicToVector(DynamicMaterial source)
        {
            return new Vector4(source._Hue, source._Brightness, source._BrightnessM, source._Grey);
        }

        private void SetDynamicFromVector(DynamicMaterial destination, Vector4 source)
        {
            destination.SetHue(source.x);
            destination.SetBrightness(source.y, true);
            destination.SetBrightnessMultiply(source.z, true);
            destination.SetGrey(source.w);
        }
    }
}

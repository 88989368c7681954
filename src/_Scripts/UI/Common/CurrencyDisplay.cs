/*
 * Shows the amount and icon of one in-game currency and animates the number when a change of that
 * currency arrives. The handler is attached in OnEnable and removed in OnDisable, and OnEnable
 * first resets the count to the stored value, so a display that was disabled while changes
 * happened starts from the right number.
 */
using System;
using Nordedor.Framework.Components;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.Shop;
using Nordedor.Framework.Currencies.ScriptableObjects;
using UnityEngine.UI;
using _Scripts.DTOs;
using _Scripts.Fights;
using _Scripts.Events;
using _Scripts.Players;
using Zenject;

namespace _Scripts.UI.Common
{
    public class CurrencyDisplay : UnityEngine.MonoBehaviour
    {
        public static event EventHandler<InGameCurrency> OnCurrencyPlusClicked;

        public InGameCurrency _Stat;
        public TextAditionAnimationScript StatCount;
        public Image _StatIcon;
        public ChangeGameCurrencyEvent CurrencyCnageEvent;

        [Inject]
        private IScreenManager _screenManager;

        void Start()
        {
            this._StatIcon.sprite = this._Stat._Icon;
        }

        public void OnEnable()
        {
            this.StatCount.SetCount(this._Stat.Value);
            this.CurrencyCnageEvent += this.ChangeCurrency;
        }

        void OnDisable()
        {
            this.CurrencyCnageEvent -= this.ChangeCurrency;
        }

        void ChangeCurrency(InGameReward change)
        {
            // Changes of other currency types are ignored.
            if (change.Type == this._Stat._Type)
                ChangeStat(change.Value);
        }

        public void PlusClick()
        {
            OnCurrencyPlusClicked?.Invoke(this, this._Stat);
            // The static click event fires in every case; the shop screen opens only when a shop
            // type is set.
            if (this._Stat._ShopReference.Type != null)
                this._screenManager.ShowScreen(this._Stat._ShopReference.Type, new GameShopPopupParams() { ShowType = "show_manual" });
        }

        void ChangeStat(int value)
        {
            // The start value assumes the stored value already includes the change: with Value 150
            // and a change of 50, the animation gets 100 and 50.
            this.Execute(() => { this.StatCount.AnimateAddCount(this._Stat.Value - value, value); }, 0.2f);
        }
    }
}

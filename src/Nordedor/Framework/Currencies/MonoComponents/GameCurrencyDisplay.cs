/*
 * Shows one currency's icon and amount in the UI and keeps the amount current by listening to the
 * currency change event asset. Enabling sets the count directly, and each later change for this
 * display's currency animates the difference. Plus-button clicks go out through a static event.
 */
using System;
using TMPro;
using Nordedor.Framework.Components;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Currencies.ScriptableObjects;
using Nordedor.Framework.GameEvents;
using UnityEngine;
using UnityEngine.UI;

namespace Nordedor.Framework.Currencies.MonoComponents
{
    public class GameCurrencyDisplay : MonoBehaviour
    {
        public GameCurrency _Stat;
        public TextAditionAnimationScript StatCount;
        public Image _StatIcon;
        public CurrencyValueChangedEvent CurrencyCnageEvent;

        private void Start()
        {
            _StatIcon.sprite = _Stat.Icon;
        }

        public void OnEnable()
        {
            // Sets the count without animation so a re-enabled display starts from the stored
            // value.
            StatCount.SetCount(_Stat.Value);
            CurrencyCnageEvent += ChangeCurrency;
        }

        private void OnDisable()
        {
            // Unsubscribing keeps a disabled display from reacting to changes.
            CurrencyCnageEvent -= ChangeCurrency;
        }

        void ChangeCurrency(CurrencyChange change)
        {
            // The event is shared by all currencies, so changes for other currencies are ignored.
            if (change.Currency == _Stat)
            {
                ChangeStat(change.Value);
            }
        }

        /// <summary>
        /// Static, so one listener hears plus clicks from every display instance.
        /// </summary>
        public static event EventHandler<GameCurrency> OnCurrencyPlusClicked;
        public void PlusClick()
        {
            OnCurrencyPlusClicked?.Invoke(this, _Stat);
        }

        void ChangeStat(int value)
        {
            // Treats _Stat.Value as already including the change: with a Value of 150 after a
            // change of 50, the animation starts at 100 and adds 50.
            this.Execute(() => StatCount.AnimateAddCount(_Stat.Value - value, value), 0.2f);
        }
    }
}

/*
 * Shows one EnergySystem as a fill bar with a refill countdown, polling the asset instead of
 * subscribing to its event. It hides when MonoEnegrySystem is inactive and, on enable, also when
 * the pool is unlimited. Its plus button opens the configured shop screen or the energy popup.
 */
using System;
using Nordedor.Framework.Components;
using Nordedor.Framework.Core.Helpers;
using Nordedor.Framework.Core.Singleton;
using Nordedor.Framework.Currencies.ScriptableObjects;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.Shop;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Nordedor.Framework.EnergySystem
{
    public class EnergySystemBar : FillBar<TextAditionAnimationScript>
    {
        public EnergySystem _EnergySystem;
        public Text _RefilTimer;
        public bool _AnimateOnEnable;

        /// <summary>
        /// -1 means nothing is drawn yet, so the first UpdateSystem always redraws the bar.
        /// </summary>
        private int m_energyValue = -1;

        [Inject]
        private IScreenManager _screenManager;


        // Start is called before the first frame update
        void Start()
        {
            gameObject.SetActive(MonoEnegrySystem.IsActive());
            UpdateSystem(false);
        }

        private void OnEnable()
        {
            gameObject.SetActive(MonoEnegrySystem.IsActive() && !_EnergySystem._DynamicStats._Unlimited);
            UpdateSystem(_AnimateOnEnable);
        }

        private void UpdateSystem(bool animate)
        {
            UpdateTimer(_EnergySystem);
            if (m_energyValue != _EnergySystem._Value)
            {   
                UpdateProgresBar(_EnergySystem, animate);
            }
        }

        public void UpdateTimer(EnergySystem system)
        {
            // A positive countdown is shown as time; at 0 or below, as when the pool is full, the
            // text falls back to GetLabel.
            var timespan = System.TimeSpan.FromSeconds(system._DynamicStats._TimeForRefreshRemainig);

            _RefilTimer.text = timespan.TotalSeconds > 0
                ? DateTimeHelper.FormatTimeIntervalCountdown((float) timespan.TotalSeconds)
                : GetLabel(system);
        }

        public virtual string GetLabel(EnergySystem system)
        {
            return system._DynamicStats._Unlimited ? "Unlimited" : "Full";
        }

        public void UpdateProgresBar(EnergySystem system, bool animate)
        {
            // On the first draw the previous value equals the current one, so the change passed is
            // 0; afterwards, going from 3 to 5 passes 2.
            var prevValue = m_energyValue < 0 ? system._Value : m_energyValue;
            m_energyValue = system._Value;

            SetFill(m_energyValue, system._MaxValue, animate, m_energyValue - prevValue);
        }

        public void ForceUpdate()
        {
            UpdateSystem(true);
        }


        public void PlusClick()
        {
            if (_EnergySystem._ShopReference.Type != null)
            {
                _screenManager.ShowScreen(
                    _EnergySystem._ShopReference.Type,
                    new GameShopPopupParams()
                    {
                        ShowType = "show_manual"
                    });
            }
            else
            {
                // The base MonoEnegrySystem opens the shop only when a shop type is set, so with
                // none this path shows nothing unless a subclass overrides LowEnergyPopup.
                MonoEnegrySystem.ShowEnergyChargePopup(_EnergySystem);
            }
        }
        
        float m_updateTime;
        // Update is called once per frame
        void Update()
        {
            // Leftover time is dropped at each reset, so refreshes come a little less often than
            // every 0.2 seconds.
            if(m_updateTime > 0.2)
            {
                UpdateSystem(true);
                m_updateTime = 0;
            }
            else
            {
                m_updateTime += Time.deltaTime;
            }
        }
    }
}

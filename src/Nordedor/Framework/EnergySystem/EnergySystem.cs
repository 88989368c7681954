/*
 * Defines one energy pool as a ScriptableObject asset. Inspector settings sit beside an
 * EnergySystemDynamicStats object, which is saved under the asset's name through
 * SimpleJsonLocalStorage. The _Value setter keeps the refill countdown in step with the value.
 * Load credits the refills earned while the game was closed, using the stored _LastRefresh ticks.
 * Per-frame countdown and spending are driven from outside through _Value and _DynamicStats.
 */
using System;
using Assets.NordeDor.Unity.Framework.Utils;
using Nordedor.Framework.Core;
using Nordedor.Framework.Core.ClassTypeReference;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Currencies.ScriptableObjects;
using Nordedor.Framework.ScreenManager;
using UnityEngine;
using UnityEngine.UI;

namespace Nordedor.Framework.EnergySystem
{
    [CreateAssetMenu(menuName = "Energy System/Energy System", fileName = "EnergySystem")]
    public class EnergySystem : ScriptableObject
    {
        public string Label;
        public EnergySystemType _Type;
        
        public int _MaxValue;
        public float _RefillInterval = 300;
        
        public InGameReward _VideoCompletedReward;
        public Sprite _Icon;
        
        [ClassExtends(typeof(ScreenView))]
        public ClassTypeReference _ShopReference;
        
        [DisableInInspector]
        public EnergySystemDynamicStats _DynamicStats;
        /// <summary>
        /// Formatted with the asset name, so each energy asset gets its own storage key.
        /// </summary>
        private string StoreKey = "EnergySystem_{0}";

        public int _Value
        {
            get => _DynamicStats.Value;
            // Listeners are raised before the countdown is adjusted below, so they see the new
            // value with the old timer.
            set
            {
                var prev = _DynamicStats.Value;
                _DynamicStats.Value = value;
                OnStateChanged(this, new EnergySystemValueChangeEventArgs()
                {
                    From = prev,
                    To = value
                });

                // At or above _MaxValue the countdown stops at 0. Below it, a running countdown is
                // kept and an expired one restarts at _RefillInterval, so spending 1 from a full
                // pool starts a fresh 300 second wait.
                if (_DynamicStats.Value >= _MaxValue)
                {
                    _DynamicStats._TimeForRefreshRemainig = 0;
                }
                else
                {
                    _DynamicStats._TimeForRefreshRemainig = _DynamicStats._TimeForRefreshRemainig <= 0
                        ? _RefillInterval
                        : _DynamicStats._TimeForRefreshRemainig;
                }
            }
        }

        /// <summary>
        /// Starts with an empty handler so the setter can raise it without a null check.
        /// </summary>
        public event EventHandler<EnergySystemValueChangeEventArgs> OnStateChanged = (a, b) => { };

        public void Save()
        {
            SimpleJsonLocalStorage.Set(string.Format(StoreKey, name), _DynamicStats);
        }

        public void Load()
        {
            // When nothing is stored this is null, and a full pool is created below.
            _DynamicStats = SimpleJsonLocalStorage.GetOrNull<EnergySystemDynamicStats>(string.Format(StoreKey, name));

            if (_DynamicStats == null)
            {
                _DynamicStats = new EnergySystemDynamicStats()
                {
                    _LastRefresh = TimeService.Now.Ticks,
                    Value = _MaxValue,
                };
            }
            else
            {
                var now = DateTime.UtcNow;
                var saveTime = now.Ticks - _DynamicStats._LastRefresh;

                // Counts whole intervals since _LastRefresh, truncated: 750 seconds at 300 per
                // unit gives 2.
                int energyPassed = (int) (new TimeSpan(saveTime).TotalSeconds / _RefillInterval);

                // A full pool gains nothing and keeps its stored timer and timestamp.
                if (_Value >= _MaxValue)
                {
                    return;
                }
                else if (_Value + energyPassed >= _MaxValue)
                {
                    _Value = _MaxValue;
                    _DynamicStats._TimeForRefreshRemainig = 0;
                    _DynamicStats._LastRefresh = DateTime.UtcNow.Ticks;
                }
                else if (energyPassed > 0)
                {
                    _Value += energyPassed;
                    _DynamicStats._LastRefresh = DateTime.UtcNow.Ticks;

                    // Takes the leftover elapsed time off the countdown: with 750 seconds and 2
                    // units, 150 seconds come off, so a timer at 200 ends at 50.
                    _DynamicStats._TimeForRefreshRemainig -=
                        (float) (new TimeSpan(saveTime).TotalSeconds - energyPassed * _RefillInterval);
                }
                else
                {
                    _DynamicStats._TimeForRefreshRemainig -= (float) new TimeSpan(saveTime).TotalSeconds;
                }
            }
        }
    }

    [System.Serializable]
    public class EnergySystemDynamicStats
    {
        public int Value;
        public float _TimeForRefreshRemainig;
        public long _LastRefresh;
        public bool _Unlimited;
    }

    public class EnergySystemValueChangeEventArgs : EventArgs
    {
        public int From;
        public int To;
    }
}

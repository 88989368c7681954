/*
 * Acts as the scene-wide singleton that owns the configured EnergySystem assets and offers static
 * calls to check, spend, add, fill and unlock energy by EnergySystemType. Each frame it runs the
 * refill countdown of every pool below its maximum. It saves on pause and quit and reloads on
 * resume, so EnergySystem.Load credits the refills earned offline. The spending, adding and
 * filling calls catch exceptions, report them through the overridable LogException and reload from
 * storage. An inactive manager, or a type with no pool, lets play continue.
 */
using System;
using System.Collections;
using System.Linq;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Shop;
using Nordedor.Framework.Core.Singleton;
using Nordedor.Framework.ScreenManager;
using UnityEngine;
using Zenject;

namespace Nordedor.Framework.EnergySystem
{
    public class MonoEnegrySystem : SingletonMono<MonoEnegrySystem>
    {
        public EnergySystem[] _ActiveSystems;

        [Inject] protected IScreenManager _screenManager;

        public bool _IsActive;


        // Start is called before the first frame update
        void Start()
        {
            // Pools are restored before this object's first Update counts them down; the object
            // then survives scene loads.
            Load();
            DontDestroyOnLoad(gameObject);
        }

        public static bool IsActive()
        {
            return Instance._IsActive;
        }

        public static bool HasEnergyToPlay(EnergySystemType systemType, int cost)
        {
            if (IsActive())
            {
                var system = GetActive(systemType);
                if (system != null)
                {
                    return system._DynamicStats._Unlimited || system._Value >= cost;
                }
            }

            // An inactive manager, or no pool of this type, counts as enough energy.
            return true;
        }

        /// <summary>
        /// Spends cost (nothing when unlimited) and calls playCallback. When energy is low it shows the popup and returns
        /// false. Inactive, unconfigured or failing systems let play continue.
        /// </summary>
        public static bool TryToPlay(EnergySystemType systemType, int cost, Action playCallback = null)
        {
            if (!IsActive())
            {
                playCallback?.Invoke();
                return true;
            }

            try
            {
                var system = GetActive(systemType);
                if (system != null)
                {
                    // An unlimited system plays without spending energy.
                    if (system._DynamicStats._Unlimited)
                    {
                        playCallback?.Invoke();
                        return true;
                    }

                    // With value 5 and cost 2, 3 is left, and every pool is saved before the
                    // callback runs. With value 1 and cost 2, the popup opens and the callback is
                    // skipped.
                    if (system._Value >= cost)
                    {
                        system._Value -= cost;
                        Save();
                        playCallback?.Invoke();
                        return true;
                    }
                    else
                    {
                        Instance.ShowEnergyLowPopup(system);
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Instance.LogException(ex);
                // After a failure play still goes on, once the exception is logged and Load is
                // handed to Execute with 0.5f.
                Instance.Execute(Load, 0.5f);
                return true;
            }
        }

        /// <summary>
        /// Empty hook that subclasses override to report caught exceptions.
        /// </summary>
        public virtual void LogException(Exception ex)
        {
        }

        /// <summary>
        /// Takes the asset directly; a null one is filtered out after the popup's delay.
        /// </summary>
        public static void ShowEnergyChargePopup(EnergySystem systemtype)
        {
            Instance.ShowEnergyLowPopup(systemtype);
        }

        public static void ShowEnergyChargePopup(EnergySystemType systemtype)
        {
            var system = GetActive(systemtype);
            if (system != null)
            {
                Instance.ShowEnergyLowPopup(system);
            }
        }

        public static void FillUp(EnergySystemType systemType)
        {
            try
            {
                // Does not save; the next Save, from spending, refilling, SetUnlimited, pause or
                // quit, stores the full value.
                var system = Instance._ActiveSystems.FirstOrDefault(x => x._Type == systemType);
                if (system != null && system._Value < system._MaxValue)
                {
                    system._Value = system._MaxValue;
                }
            }
            catch (Exception ex)
            {
                Load();
                Instance.LogException(ex);
            }
        }

        public static void SetUnlimited(EnergySystemType systemtype, bool unlimited)
        {
            var system = GetActive(systemtype);
            if (system != null)
            {
                try
                {
                    system._DynamicStats._Unlimited = unlimited;
                    // Either way the pool is filled to _MaxValue and every pool is saved; on
                    // failure only this pool is reloaded.
                    system._Value = system._MaxValue;
                    Save();
                }
                catch (Exception ex)
                {
                    system.Load();
                    Instance.LogException(ex);
                }
            }
        }

        void ShowEnergyLowPopup(EnergySystem system)
        {
            StartCoroutine(ShowLowEnergyPopup(system));
        }

        /// <summary>
        /// Exceptions from the popup reload every pool, not only this one.
        /// </summary>
        IEnumerator ShowLowEnergyPopup(EnergySystem system)
        {
            yield return new WaitForSeconds(0.2f);
            
            try
            {
                if (system != null)
                {
                    LowEnergyPopup(system);
                }
            }
            catch (Exception ex)
            {
                Load();
                Instance.LogException(ex);
            }
        }

        protected virtual void LowEnergyPopup(EnergySystem system)
        {
            // Uses ShowType show_auto, against show_manual from the bar's plus button; with no
            // shop type nothing is shown.
            if (system._ShopReference.Type != null)
            {
                _screenManager.ShowScreen(
                    system._ShopReference.Type,
                    new GameShopPopupParams()
                    {
                        ShowType = "show_auto"
                    });
            }
        }

        public static void AddEnergy(EnergySystemType systemType, int count)
        {
            try
            {
                // No cap at _MaxValue here: 4 of 5 plus 3 gives 7, the setter zeroes the
                // countdown, and refills wait until the value drops below 5. Unlimited pools are
                // skipped, and only this pool is saved.
                var system = Instance._ActiveSystems.FirstOrDefault(x => x._Type == systemType);
                if (system != null && !system._DynamicStats._Unlimited)
                {
                    system._Value += count;
                    system.Save();
                }
            }
            catch (Exception ex)
            {
                Load();
                Instance.LogException(ex);
            }
        }

        protected static void Save()
        {
            foreach (var system in Instance._ActiveSystems)
            {
                system.Save();
            }
        }

        static void Load()
        {
            foreach (var system in Instance._ActiveSystems)
            {
                system.Load();
            }
        }

        public static TimeSpan GetRemaining(EnergySystem system)
        {
            if (system != null)
            {
                return TimeSpan.FromSeconds(system._DynamicStats._TimeForRefreshRemainig);
            }

            // A null system gives a zero span.
            return default;
        }

        public static EnergySystem GetActive(EnergySystemType type)
        {
            // The first pool of the type wins, so later duplicates are never returned; no match
            // gives null.
            return Instance._ActiveSystems.FirstOrDefault(x => x._Type == type);
        }

        // Update is called once per frame
        void Update()
        {
            RefreshSystems(Time.deltaTime);
        }

        protected virtual void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                Save();
            }
            else
            {
                // Load measures the time away from _LastRefresh, which RefreshSystems stamps each
                // frame while a pool is below its maximum.
                Load();
            }
        }

        private void OnApplicationQuit()
        {
            Save();
        }

        void RefreshSystems(float deltaTime)
        {
            if (_ActiveSystems == null)
            {
                return;
            }

            foreach (var sistem in _ActiveSystems)
            {
                if (sistem == null)
                {
                    continue;
                }

                try
                {
                    if (sistem._Value < sistem._MaxValue)
                    {
                        // Full pools are skipped, so their countdown and timestamp stay as the
                        // setter or Load left them.
                        sistem._DynamicStats._TimeForRefreshRemainig -= deltaTime;
                        sistem._DynamicStats._LastRefresh = DateTime.UtcNow.Ticks;
                        if (sistem._DynamicStats._TimeForRefreshRemainig <= 0)
                        {
                            // The setter restarts the countdown at _RefillInterval while still
                            // below the maximum, dropping any overshoot below 0, or sets it to 0
                            // once full.
                            sistem._Value += 1;
                            Save();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failing pool is reloaded alone, and the loop goes on with the rest.
                    sistem.Load();
                    Instance.LogException(ex);
                }
            }
        }
    }
}

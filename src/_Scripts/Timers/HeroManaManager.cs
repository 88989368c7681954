/*
 * Keeps one mana-refill timer per hero and moves each timer between the running and paused sets it
 * inherits from the base manager. AddHeroManaToFill either resumes a paused timer for the hero or
 * builds a new one, subscribes to its events and files it by its Paused flag. Timer updates are
 * passed on unchanged through OnTimerUpdate. When a timer reports full mana, OnHealed fires, and
 * the manager unsubscribes from the timer and drops it from the running set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Scripts.Players;
using Nordedor.Framework.Core;
using Nordedor.Framework.Utils.TimeManazment.TimedComponents;

namespace _Scripts.Timers
{
    public class HeroManaManager: TimeComponentManagerBase<HeroManaTimer>
    {
        public event EventHandler<IPlayerHero> OnHealed;

        public event EventHandler<ManaTimerUpdateParams> OnTimerUpdate;
        
        /// <summary>
        /// Note the order: healTime becomes the per-count time and healcost the per-count cost in
        /// SetHeroToManaFill.
        /// </summary>
        public HeroManaTimer AddHeroManaToFill(IPlayerHero unitToHeal, int healcost, int healTime)
        {
            HeroManaTimer timer = null;

            //check for paused components
            var pausedTimer = PausedTimers.FirstOrDefault(x => x.PlayerToFillMana == unitToHeal);

            // A paused timer still carries this manager's handlers, so it is only resumed and
            // moved to the running set.
            if (pausedTimer != null)
            {
                timer = pausedTimer;
                pausedTimer.ResumeHeroToManaFill(unitToHeal);
                RunningTimers.Add(pausedTimer);
                PausedTimers.Remove(pausedTimer);
            }
            else
            {
                timer = new HeroManaTimer();
                timer.OnManaFull += HeroManaFull;
                timer.OnTimerUpdate += UnitHealingUpdate;
                timer.SetHeroToManaFill(unitToHeal, healTime, healcost);
                // Paused is checked because the timer may already be paused once SetHeroToManaFill
                // returns.
                if (timer.Paused)
                    PausedTimers.Add(timer);
                else
                    RunningTimers.Add(timer);
            }

            return timer;
        }

        void UnitHealingUpdate(object sender, ManaTimerUpdateParams unitHealingParams)
        {
            OnTimerUpdate?.Invoke(sender, unitHealingParams);
        }

        void HeroManaFull(object sender, IPlayerHero unit)
        {
            OnHealed?.Invoke(sender, unit);

            var timer = (HeroManaTimer)sender;
            timer.OnTimerUpdate -= UnitHealingUpdate;
            timer.OnManaFull -= HeroManaFull;
            RunningTimers.Remove(timer);
        }

        public void CancelTimer(IPlayerHero unit)
        {
            var timer = GetTimer(unit);
            timer?.Cancel();
            // With no running timer for the hero, timer is null and the Remove does nothing.
            RunningTimers.Remove(timer);
        }

        public void PauseTimer(IPlayerHero unit)
        {
            var timer = GetTimer(unit);
            timer?.PauseTimer();
            RunningTimers.Remove(timer);
            if (timer != null)
                PausedTimers.Add(timer);
        }
        
        public bool IsManaFilling(IPlayerHero unit)
        {
            return RunningTimers.Any(x => x.PlayerToFillMana == unit);
        }

        public bool IsManaFillingPaused(IPlayerHero unit)
        {
            return PausedTimers.Any(x => x.PlayerToFillMana == unit);
        }

        /// <summary>
        /// Only running timers are searched, so CancelTimer and PauseTimer ignore a hero whose
        /// timer is paused.
        /// </summary>
        public HeroManaTimer GetTimer(IPlayerHero unit)
        {
           return RunningTimers.FirstOrDefault(x => x.PlayerToFillMana == unit);
        }
    }
}

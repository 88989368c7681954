/*
 * Keeps one healing timer per card unit stack and splits the timers between the running and paused
 * sets of the base manager. AddUnitToHeal resumes a paused timer for the stack, or it creates a
 * new one, subscribes to it and places it by its Paused flag. Updates pass straight through
 * OnTimerUpdate. On a full heal, OnHealed fires, and the timer is unsubscribed and taken out of
 * the running set. Stacks are matched with == against UnitToHeal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Scripts.Cards;
using Nordedor.Framework.Core;
using Nordedor.Framework.Utils.TimeManazment.TimedComponents;

namespace _Scripts.Timers
{
    public class UnitsHealthManager: TimeComponentManagerBase<UnitHealingTimer>
    {
        public event EventHandler<CardUnitStack> OnHealed;

        public event EventHandler<HealthTimerUpdateParams> OnTimerUpdate;
        
        /// <summary>
        /// healTime becomes the per-count time and healcost the per-count cost; SetUnitToHeal takes
        /// them in the other order.
        /// </summary>
        public UnitHealingTimer AddUnitToHeal(CardUnitStack unitToHeal, float healcost, int healTime)
        {
            UnitHealingTimer timer = null;

            //check for paused components
            var pausedTimer = PausedTimers.FirstOrDefault(x => x.UnitToHeal == unitToHeal);

            // A paused timer already carries this manager's handlers, so it is only resumed and
            // moved to the running set.
            if (pausedTimer != null)
            {
                timer = pausedTimer;
                pausedTimer.ResumeUnitToHeal(unitToHeal);
                RunningTimers.Add(pausedTimer);
                PausedTimers.Remove(pausedTimer);
            }
            else
            {
                timer = new UnitHealingTimer();
                timer.OnHealed += UnitFullHeal;
                timer.OnTimerUpdate += UnitHealingUpdate;
                timer.SetUnitToHeal(unitToHeal, healTime, healcost);
                // The new timer may come back paused from SetUnitToHeal, so its flag decides which
                // set it joins.
                if (timer.Paused)
                    PausedTimers.Add(timer);
                else
                    RunningTimers.Add(timer);
            }

            return timer;
        }

        void UnitHealingUpdate(object sender, HealthTimerUpdateParams unitHealingParams)
        {
            OnTimerUpdate?.Invoke(sender, unitHealingParams);
        }

        void UnitFullHeal(object sender, CardUnitStack unit)
        {
            OnHealed?.Invoke(sender, unit);

            // The sender is cast because this handler is only subscribed on UnitHealingTimer
            // instances.
            var timer = (UnitHealingTimer)sender;
            timer.OnTimerUpdate -= UnitHealingUpdate;
            timer.OnHealed -= UnitFullHeal;
            RunningTimers.Remove(timer);
        }

        public void CancelTimer(CardUnitStack unit)
        {
            var timer = GetTimer(unit);
            timer?.Cancel();
            // If no running timer matches, timer is null and the Remove changes nothing.
            RunningTimers.Remove(timer);
        }

        public void PauseTimer(CardUnitStack unit)
        {
            var timer = GetTimer(unit);
            timer?.PauseTimer();
            RunningTimers.Remove(timer);
            if (timer != null)
                PausedTimers.Add(timer);
        }
        
        public bool IsHealing(CardUnitStack unit)
        {
            return RunningTimers.Any(x => x.UnitToHeal == unit);
        }

        public bool IsHealingPaused(CardUnitStack unit)
        {
            return PausedTimers.Any(x => x.UnitToHeal == unit);
        }

        /// <summary>
        /// Running timers are first narrowed to the given stacks, and the one that finishes last is
        /// picked; paused timers are never considered.
        /// </summary>
        public UnitHealingTimer GetLatestHealingUnit(List<CardUnitStack> fromUnits)
        {
            var timers = RunningTimers.Where(x => fromUnits.Contains(x.UnitToHeal)).ToList();
            return GetLatestComponent(timers);
        }

        /// <summary>
        /// Only running timers are searched, so a paused stack yields null here.
        /// </summary>
        public UnitHealingTimer GetTimer(CardUnitStack unit)
        {
           return RunningTimers.FirstOrDefault(x => x.UnitToHeal == unit);
        }
    }
}

/*
 * Connects a player's card unit stacks to a UnitsHealthManager that runs healing timers. The
 * constructor subscribes to the manager's timer updates and forwards each positive heal amount to
 * PlayerDetails.HealUnit. The other methods start, pause or refresh timers for lists of stacks,
 * taking heal cost and time from the unit configuration for each card.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Scripts.Cards;
using _Scripts.Game;
using _Scripts.Timers;

namespace _Scripts.Players
{
    public class PlayerArmyHealingDetails
    {
        private readonly UnitsHealthManager healthManager;
        private readonly ScriptableConfiguration Configuration;
        private PlayerDetails player;

        public PlayerArmyHealingDetails(UnitsHealthManager healthManager,ScriptableConfiguration configuration, PlayerDetails details)
        {
            this.healthManager = healthManager;
            Configuration = configuration;
            player = details;
            healthManager.OnTimerUpdate+= OnHealthUpdate;
        }

        private void OnHealthUpdate(object sender, HealthTimerUpdateParams healthParams)
        {
            // Zero or negative heal amounts are ignored, so ticks that heal nothing leave the
            // player's units untouched.
            if (healthParams.HealAmount > 0)
            { 
                player.HealUnit(healthParams.Stack,healthParams.HealAmount);
            }

        }

        public void RefreshArmyHeal(List<CardUnitStack> army)
        {
            foreach (var unit in army)
            {
                // Only damaged stacks are queued. A stack is added when it has no timer or its
                // timer is paused, so running timers are not restarted. Resume runs once after the
                // loop.
                if (unit.Count < unit.MaxCount)
                { 
                    if (!healthManager.IsHealing(unit) || healthManager.IsHealingPaused(unit))
                    { 
                        healthManager.AddUnitToHeal(unit, 
                            Configuration.UnitConfig.GetHealCost(unit.UnitTemplate.Card), 
                            Configuration.UnitConfig.GetHealTime(unit.UnitTemplate.Card));
                    }
                }
            }
            healthManager.Resume();
        }

        public UnitHealingTimer GetLatestHealingUnit(List<CardUnitStack> fromUnits)
        {
            return healthManager.GetLatestHealingUnit(fromUnits);
        }

        public void RefreshHealCounts(List<CardUnitStack> army)
        {
            // Only timers whose unit belongs to the given army are told that their unit count
            // changed.
            foreach (var timer in healthManager.GetRunningTimers().Where(x => army.Contains(x.UnitToHeal)))
            {
                timer.UnitCountChanged();
            }
        }
        public void RefreshHealCounts(CardUnitStack unit)
        {
            // Wraps the single stack in a one-element list to reuse the army overload.
            RefreshHealCounts(new List<CardUnitStack>(){unit});
        }

        public void PauseArmyHeal(List<CardUnitStack> army)
        {
            foreach (var unit in army)
            {
                if (healthManager.IsHealing(unit))
                {
                    healthManager.PauseTimer(unit);
                }
            }
        }

        public UnitHealingTimer GetUnitHealing(CardUnitStack unit)
        {
            return healthManager.GetTimer(unit);
        }

        public float GetUnitHealingCost(CardUnitStack cardStack)
        {
            return Configuration.UnitConfig.GetHealCost(cardStack.UnitTemplate.Card);
        }
    }
}

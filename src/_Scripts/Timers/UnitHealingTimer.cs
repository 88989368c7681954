using System;
using System.Collections;
using _Scripts.Cards;
using Nordedor.Framework.Core.Serialization;
using Nordedor.Framework.Utils.TimeManazment.TimedComponents;
using UnityEngine;
using UnityEngine.Serialization;

namespace _Scripts.Timers
{
    /// <summary>
    /// Heals a unit stack one count every timeTohealOneCount seconds until it reaches MaxCount.
    /// </summary>
    public class UnitHealingTimer : ITimedComponent
    {
        public string Identification { get; private set; }
        public SerializableDateTime ExpireIn { get; set; }
        public SerializableDateTime StartedTime { get; set; }
        public SerializableDateTime LastRefreshed { get; set; }
        public bool Paused { get; set; }
        public SerializableDateTime PauseTime { get; set; }


        public CardUnitStack UnitToHeal;
        private int timeTohealOneCount;
        private float costTohealOnCount;
        private int StartingHealth;

        public event EventHandler<CardUnitStack> OnHealed;
        public event EventHandler<ITimedComponent> OnTimerExpired;
        public event EventHandler<HealthTimerUpdateParams> OnTimerUpdate;

        /// <summary>
        /// Truncates toward zero. Example: 3 missing at 1.5 each gives 4.
        /// </summary>
        public int HealCost => (int)((UnitToHeal.MaxCount - UnitToHeal.Count) * costTohealOnCount);

        public void SetUnitToHeal(CardUnitStack stack, int timeTohealOneCount, float costTohealOnCount)
        {
            UnitToHeal = stack;
            StartingHealth = stack.Count;
            // Total duration in seconds. Example: 4 missing at 10 s each gives 40 s.
            int time = (stack.MaxCount - stack.Count) * timeTohealOneCount;
            // The identification is built from the card id because the manager uses it to find
            // existing timers.
            Identification = $"Stack_healing{UnitToHeal.UnitTemplate.Card.Id}";
            this.timeTohealOneCount = timeTohealOneCount;
            this.costTohealOnCount = costTohealOnCount;
            //try and add the timer, if it already exists, do not (TimeCompo. Manager returns false if it already exists)
            //because we created one with the deserializer
            if (TimedComponentsManager.Instance.AddInitializeTimer(this) == false)
            {
                TimedComponentsManager.Instance.AddNewTimer(this, TimeSpan.FromSeconds(time));
            }
            else
            {
                // A restored timer keeps its start, so the baseline leaves out what it healed before.
                UnitCountChanged();
            }
        }

        public void ResumeUnitToHeal(CardUnitStack stack)
        {
            UnitToHeal = stack;
            // The baseline is rebuilt from the counts healed before the pause, so losses taken
            // while paused are counted and counts already healed are not healed again.
            if (TimedComponentsManager.Instance.ResumeComponent(this) == true)
                UnitCountChanged();
            else
            {
                StartingHealth = stack.Count;
                TimedComponentsManager.Instance.AddNewTimer(this, TimeSpan.FromSeconds((stack.MaxCount - stack.Count) * timeTohealOneCount));
            }
        }

        /// <summary>
        /// Call when the stack count changes from outside. It sets the baseline to the current count
        /// less the counts healed since the start, and the expiry from the start time.
        /// </summary>
        public void UnitCountChanged()
        {
            int healedSinceStart = Math.Max(0, (int)((LastRefreshed.DateTime - StartedTime.DateTime).TotalSeconds / timeTohealOneCount));
            StartingHealth = UnitToHeal.Count - healedSinceStart;
            int time = (UnitToHeal.MaxCount - StartingHealth) * timeTohealOneCount;
            ExpireIn = new SerializableDateTime(StartedTime.DateTime.Add(TimeSpan.FromSeconds(time)));
        }

        public void ResumeTimer()
        {
            TimedComponentsManager.Instance.ResumeComponent(this);
        }

        public void PauseTimer()
        {
            TimedComponentsManager.Instance.PauseComponent(this);
        }

        //1. because of constant update, we must account for already healed count (done at the end of the timer)
        //2. because of constant updates, we must account for remainder from an incomplete heal
        public void UpdateRemainingTime(TimeSpan remaining)
        {
            //this logic shows how much is healed between two timer calls
            var timeHealed = LastRefreshed.DateTime - StartedTime.DateTime;
            // Whole counts earned since the start. Example: 25 s at 10 s each gives 2.
            int healed = (int)(timeHealed.TotalSeconds / timeTohealOneCount); //only full seconds count
            int healedAlready = UnitToHeal.Count - StartingHealth;
            int diff = healed - healedAlready;
            //time taken to heal one count. Either full or as full as we can
            double oneCountPortion = (timeHealed.TotalSeconds - healed * timeTohealOneCount) / timeTohealOneCount;
            
            //this shows recoverty between the start of the timer, and the time since started
            double fullyHealedPortion = ((LastRefreshed.DateTime - StartedTime.DateTime).TotalMilliseconds) / (ExpireIn - StartedTime.DateTime).TotalMilliseconds; 
            OnTimerUpdate?.Invoke(this,
                new HealthTimerUpdateParams()
                {
                    HealAmount = diff, 
                    OneCountTimerPortion = (float)oneCountPortion,
                    FullyHealedPortion = (float)fullyHealedPortion,
                    Stack = UnitToHeal,
                    RemainingToNextHeal = TimeSpan.FromSeconds((healed + 1) * timeTohealOneCount) - timeHealed,
                    Reaminig = ExpireIn - Nordedor.Framework.Core.TimeService.Now
                });
            // Finishes early once the stack is full while time is still left on the timer.
            if (UnitToHeal.Count >= UnitToHeal.MaxCount && remaining.TotalMilliseconds > 0)
            {
                OnExpired();
            }
        }

        public void InitTimer()
        {
            
        }

        public void Cancel()
        {
            TimedComponentsManager.Instance.CancelComponent(this);
        }

        public void OnExpired()
        {
            OnTimerExpired?.Invoke(this, this);
            OnHealed?.Invoke(this, UnitToHeal);
            Cancel();
        }
    }
}

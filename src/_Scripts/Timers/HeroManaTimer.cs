using System;
using _Scripts.Players;
using Nordedor.Framework.Core.Serialization;
using Nordedor.Framework.Utils.TimeManazment.TimedComponents;
using UnityEngine;
using UnityEngine.Serialization;

namespace _Scripts.Timers
{
    /// <summary>
    /// Fills a hero's mana over real time, one point every timeTohealOneCount seconds, until the
    /// hero reaches max mana.
    /// </summary>
    public class HeroManaTimer : ITimedComponent
    {
        public string Identification { get; private set; }
        public SerializableDateTime ExpireIn { get; set; }
        public SerializableDateTime StartedTime { get; set; }
        public SerializableDateTime LastRefreshed { get; set; }
        public bool Paused { get; set; }
        public SerializableDateTime PauseTime { get; set; }


        public IPlayerHero PlayerToFillMana;
        private int timeTohealOneCount;
        private int costTohealOnCount;
        private int StartingValue;

        public event EventHandler<IPlayerHero> OnManaFull;
        public event EventHandler<ITimedComponent> OnTimerExpired;
        public event EventHandler<ManaTimerUpdateParams> OnTimerUpdate;

        /// <summary>
        /// Cost of filling the remaining gap. Example: max 10, current 4, cost 3 gives 18.
        /// </summary>
        public int FillCost => (PlayerToFillMana.MaxMana - PlayerToFillMana.CurrentMana) * costTohealOnCount;

        public void SetHeroToManaFill(IPlayerHero hero, int timeTohealOneCount, int costTohealOnCount)
        {
            PlayerToFillMana = hero;
            StartingValue = hero.CurrentMana;
            // Total duration in seconds. Example: 6 missing points at 5 s each gives 30 s.
            int time = (hero.MaxMana - hero.CurrentMana) * timeTohealOneCount;
            Identification = $"Mana_filling{hero.Hero.name}";
            this.timeTohealOneCount = timeTohealOneCount;
            this.costTohealOnCount = costTohealOnCount;
            //try and add the timer, if it already exists, do not (TimeCompo. Manager returns false if it already exists)
            //because we created one with the deserializer
            if (TimedComponentsManager.Instance.AddInitializeTimer(this) == false)
            {
                TimedComponentsManager.Instance.AddNewTimer(this, TimeSpan.FromSeconds(time));
            }
        }

        public void ResumeHeroToManaFill(IPlayerHero hero)
        {
            PlayerToFillMana = hero;
            // Progress is counted again from the current mana, so points gained before the pause
            // are not counted twice.
            StartingValue = hero.CurrentMana;
            int time = (hero.MaxMana - hero.CurrentMana) * timeTohealOneCount;
         
            if (TimedComponentsManager.Instance.ResumeComponent(this) == true)
                ExpireIn = new SerializableDateTime(StartedTime.DateTime.Add(TimeSpan.FromSeconds(time)));
            else
                TimedComponentsManager.Instance.AddNewTimer(this, TimeSpan.FromSeconds(time));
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
            // Whole points earned since the start. Example: 23 s at 5 s per point gives 4.
            int healed = (int)(timeHealed.TotalSeconds / timeTohealOneCount); //only full seconds count
            // Subtracting the points already applied leaves diff as the number still to add.
            int healedAlready = PlayerToFillMana.CurrentMana - StartingValue;
            int diff = healed - healedAlready;
            //time taken to heal one count. Either full or as full as we can
            double oneCountPortion = (timeHealed.TotalSeconds - healed * timeTohealOneCount) / timeTohealOneCount;
            
            OnTimerUpdate?.Invoke(this,
                new ManaTimerUpdateParams()
                {
                    ManaAmount = diff, 
                    OneCountTimerPortion = (float)oneCountPortion,
                    Hero = PlayerToFillMana,
                    RemainingToNextHeal = TimeSpan.FromSeconds(((PlayerToFillMana.CurrentMana - StartingValue + 1) * timeTohealOneCount)) - timeHealed 
                });
            // Finishes early once mana is full while time is still left on the timer.
            if (PlayerToFillMana.CurrentMana >= PlayerToFillMana.MaxMana && remaining.TotalMilliseconds > 0)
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
            // Expired fires before mana-full, and the cancel comes after both events.
            OnTimerExpired?.Invoke(this, this);
            OnManaFull?.Invoke(this, PlayerToFillMana);
            Cancel();
        }
    }
}

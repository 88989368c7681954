/*
 * Keeps a daily set of goals whose progress lives in GoalDynamicValue entries held in activeGoals,
 * while the goal assets in DailyGoals only hold definitions. A subclass must call Init, which
 * loads saved progress or builds empty entries, subscribes to each goal's finish event and
 * schedules a timer that resets every goal at ResetTime's time of day. Update runs at most once
 * per whole second and asks each goal asset to recompute its entry from its condition. ActiveGoals
 * pairs entries with definitions by Id on each read, and OnSave and OnLoaded map the entries to
 * and from GoalData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nordedor.Framework.Core;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Persistence;
using Nordedor.Framework.Core.Serialization;
using Nordedor.Framework.Utils.TimeManazment.TimedComponents;
using UnityEngine;

namespace Nordedor.Framework.Goals
{
    public abstract class DailyGoalsManager<T> : PersistentMonoBehaviour<DailyGoalsData>
        where T : Goal
    {
        public SerializableDateTime ResetTime;

        public List<T> DailyGoals;

        public List<GoalValue<T>> ActiveGoals
        {
            get
            {
                // Builds a new list on every read, wrapping the same entry objects, so changes
                // made through a wrapper reach activeGoals. First throws if an entry's Id has no
                // matching goal in DailyGoals.
                return this.activeGoals.Select(x => new GoalValue<T>
                {
                    Value = x,
                    Goal = this.DailyGoals.First(g=>g.Id == x.Id)
                }).ToList();
            }
        }

        private List<GoalDynamicValue> activeGoals = new List<GoalDynamicValue>();
        /// <summary>
        /// Fires TimerExpired at each daily reset. It gets its id and handler in Awake.
        /// </summary>
        private TimedComponent myTimer = new TimedComponent();
        /// <summary>
        /// Time.time threshold for the next per-second tick. Starting at 1 means the first tick
        /// happens once a full second of play has passed.
        /// </summary>
        private int nextUpdate = 1;

        public event EventHandler<GoalValue<T>> OnGoalClaimed;
        public event EventHandler<GoalValue<T>> OnGoalDropped;
        public event EventHandler<GoalValue<T>> OnGoalAdded;
        public event EventHandler<GoalValue<T>> OnGoalFinished;
        public event EventHandler<GoalValue<T>> OnGoalReset;

        public TimedComponent GetTimer()
        {
            return this.myTimer;
        }

        public bool ClaimGoal(GoalValue<T> goal)
        {
            // Only a finished, unclaimed goal can be claimed. Any other call returns false and
            // raises no event.
            if (goal.Value.IsFinished && !goal.Value.IsClaimed)
            {
                goal.Value.IsClaimed = true;
                this.OnGoalClaimed?.Invoke(this, goal);
                return true;
            }

            return false;
        }

        public bool IsClaimed(GoalValue<_Scripts.Game.Goals.HeroesGoal> goal)
        {
            return goal.Value.IsClaimed;
        }

        private void Awake()
        {
            this.myTimer.SetId("DailyRewardTimer");
            this.myTimer.OnTimerExpired += this.TimerExpired;
        }

        private void TimerExpired(object sender, ITimedComponent e)
        {
            this.ResetGoals();
            // Resets first, then schedules the next expiry. Right after the reset moment
            // GetReamining gives close to a full day.
            this.myTimer.AddTimer(this.GetReamining());
        }

        private TimeSpan GetReamining()
        {
            var resetTime = this.ResetTime.DateTime;
            // Compares times of day only. With a reset at 04:00 and now 22:00, the result is 04:00
            // minus 22:00, which is -18h, plus one day, giving 6h. With a reset at 10:00 and now
            // 08:00 it gives 2h. Equal times fall to the else branch and give 24h.
            return resetTime.TimeOfDay > TimeService.Now.TimeOfDay
                    ? resetTime.TimeOfDay - TimeService.Now.TimeOfDay
                    : (resetTime.TimeOfDay - TimeService.Now.TimeOfDay).Add(new TimeSpan(1, 0, 0, 0));
        }

        protected void Init()
        {
            // Without saved data, each goal gets a bare entry carrying only its Id.
            if (!this.Load())
            {
                this.activeGoals = this.DailyGoals.Select(x => new GoalDynamicValue
                {
                    Id = x.Id,
                }).ToList();
            }

            // When the timer's Initialize returns true, the goals keep their progress and only the
            // finish handlers are attached. Otherwise a new timer is scheduled and every goal is
            // reset right away.
            if (this.myTimer.Initialize())
            {
                this.DailyGoals.ForEach(x => x.OnGoalFinished += this.GoalFinished);
                return;
            }

            this.myTimer.AddTimer(this.GetReamining());
            this.ResetGoals();
            this.DailyGoals.ForEach(x => x.OnGoalFinished += this.GoalFinished);
        }

        private void GoalFinished(object sender, GoalDynamicValue e)
        {
            // FirstOrDefault leaves the wrapped Goal null if no definition has this Id.
            var fullGoal = this.DailyGoals.FirstOrDefault(x => x.Id == e.Id);

            this.OnGoalFinished?.Invoke(this, GoalValue<T>.Create(fullGoal, e));
        }

        private void ResetGoals()
        {
            // Resets all progress first, then raises OnGoalReset for each goal. Each ActiveGoals
            // read builds its own wrapper list.
            this.ActiveGoals.ForEach(x => x.Goal.Reset(x.Value));
            this.ActiveGoals.ForEach(x => this.OnGoalReset?.Invoke(this, x));
        }

        private new void Update()
        {
            if (!(Time.time >= this.nextUpdate))
                return;
            // Example: at Time.time 3.4 the next tick is set for 4.0. Slow frames therefore never
            // queue up extra ticks.
            this.nextUpdate = Mathf.FloorToInt(Time.time) + 1;
            this.UpdateEverySecond();
        }

        private void UpdateEverySecond()
        {
            foreach (var item in this.ActiveGoals)
                item.Goal.UpdadeGoal(item.Value);
        }

        /// <summary>
        /// Walks DailyGoals rather than the save, so saved entries for goals no longer listed are
        /// dropped. Entries are appended to activeGoals without clearing it first.
        /// </summary>
        protected override void OnLoaded(DailyGoalsData loadeData)
        {
            foreach (var goal in this.DailyGoals)
            {
                var toAdd = loadeData.Data.FirstOrDefault(x => x.Id == goal.Id);
                if (toAdd != null)
                {
                    this.activeGoals.Add(new GoalDynamicValue
                    {
                        Id = goal.Id,
                        _initialised = toAdd.Initialised,
                        _baseValue = toAdd.BaseValue,
                        IsFinished = toAdd.Finished,
                        Value = toAdd.Value,
                        IsClaimed = toAdd.IsClaimed
                    });
                }
                else
                {
                    var newValue = new GoalDynamicValue
                    {
                        Id = goal.Id
                    };
                    // A goal missing from the save is reset, which also captures an interval
                    // goal's baseline from its condition.
                    goal.Reset(newValue);
                    this.activeGoals.Add(newValue);
                }
            }
        }

        protected override DailyGoalsData OnSave()
        {
            // A field-for-field snapshot of every entry, the inverse of the mapping in OnLoaded.
            return new DailyGoalsData
            {
                Data = this.activeGoals.Select(x => new GoalData
                {
                    BaseValue = x._baseValue,
                    Finished = x.IsFinished,
                    Id = x.Id,
                    Initialised = x._initialised,
                    Value = x.Value,
                    IsClaimed = x.IsClaimed
                }).ToList()
            };
        }
    }
}

/*
 * Keeps ActiveGoalsNumber goals active out of the configured Goals and persists their progress as
 * GoalSystem data through OnSave and OnLoaded. Each active goal is a GoalDynamicValue matched to
 * its Goal by Id, and ActiveGoals and GetActive pair them on demand. A subclass calls Init once to
 * restore or pick goals and start listening. After a finished goal is claimed through ClaimGoal,
 * expiry of the TimedComponent set to RefreshQuestTimer swaps a claimed goal for a random unused
 * one. Saves happen on claim, pause and quit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Persistence;
using Nordedor.Framework.Core.Serialization;
using Nordedor.Framework.Utils.TimeManazment.TimedComponents;

namespace Nordedor.Framework.Goals
{
    public abstract class MultipleGoalSystem<T> : PersistentMonoBehaviour<GoalSystem> where T : Goal
    {
        public bool Active = true;
        public int ActiveGoalsNumber = 3;
        public SerializableTimeSpan RefreshQuestTimer;
        [BetterList("{0}", "Name")]
		public List<T> Goals;

        public List<GoalValue<T>> ActiveGoals
        {
            get
            {
                // Builds a new list on every read; First expects every active Id to be in Goals,
                // which OnLoaded and the random picks maintain.
                return activeGoals.Select(x => new GoalValue<T>()
                    {
                        Value = x,
                        Goal = Goals.First(g => g.Id == x.Id)
                    })
                    .ToList();
            }
        }

        private List<GoalDynamicValue> activeGoals = new List<GoalDynamicValue>();
        private TimedComponent myTimer = new TimedComponent();

        public event EventHandler<GoalValue<T>> OnGoalClaimed;
        public event EventHandler<GoalValue<T>> OnGoalDropped;
        public event EventHandler<GoalValue<T>> OnGoalAdded;
        public event EventHandler<GoalValue<T>> OnGoalFinished;
        public event EventHandler<GoalValue<T>> OnGoalReset;

        public TimedComponent GetTimer()
        {
            return myTimer;
        }

        private void GoalFinished(object sender, GoalDynamicValue e)
        {
            var g = Goals.FirstOrDefault(x => x.Id == e.Id);
            OnGoalFinished?.Invoke(this, GoalValue<T>.Create(g, e));
        }

        private bool loaded = false;

        private void Awake()
        {
            // Putting _UniqueDataKey in the id gives each system its own timer entry.
            myTimer.SetId("MultipleGoalSystem" + _UniqueDataKey);
            myTimer.OnTimerExpired += TimerExpired;
        }

        private void TimerExpired(object sender, ITimedComponent e)
        {
            // Only the first claimed goal is replaced per expiry; if more stay claimed the timer
            // restarts, so two claimed goals are swapped one RefreshQuestTimer apart.
            var claimed = ActiveGoals.FirstOrDefault(x => x.Value.IsClaimed);
            if (claimed != null)
            {
                ChangeGoal(claimed);
            }

            if (activeGoals.Any(x => x.IsClaimed))
            {
                myTimer.AddTimer(RefreshQuestTimer.TimeSpan);
            }
        }

        protected void Init()
        {
            if (loaded)
            {
                return;
            }

            // When Load restores nothing, ActiveGoalsNumber random goals are picked, for example 3
            // out of 10.
            if (!Load())
            {
                activeGoals = new List<T>(Goals)
                    .PickRandom(ActiveGoalsNumber)
                    .Select(x => new GoalDynamicValue()
                    {
                        Id = x.Id,
                    }).ToList();
            }

            // Tops up when fewer goals were restored than configured, for example when saved ids
            // were dropped from Goals. The picks skip ids that are already active.
            if (activeGoals.Count < ActiveGoalsNumber)
            {
                activeGoals.AddRange(new List<T>(Goals.Where(x => activeGoals.All(a => a.Id != x.Id)))
                    .PickRandom(ActiveGoalsNumber - activeGoals.Count)
                    .Select(x => new GoalDynamicValue()
                    {
                        Id = x.Id,
                    }).ToList());
            }

            // This runs after Load and the top-up, so Active stays true only when goals are active.
            Active = Active && activeGoals.Any();

            // Listens to every configured goal, not only the active ones, and only once because of
            // the loaded guard.
            Goals.ForEach(x => { x.OnGoalFinished += GoalFinished; });

            // When Initialize returns false but a claimed goal exists, a fresh countdown starts so
            // the swap still happens.
            if (!myTimer.Initialize())
            {
                if (activeGoals.Any(x => x.IsClaimed))
                {
                    myTimer.AddTimer(RefreshQuestTimer.TimeSpan);
                }
            }

            loaded = true;
        }

        public void Reset()
        {
            // Picks a new random set and resets each goal; nothing is saved and the timer is left
            // as it is.
            activeGoals = new List<T>(Goals)
                .PickRandom(ActiveGoalsNumber)
                .Select(x => new GoalDynamicValue()
                {
                    Id = x.Id,
                }).ToList();

            foreach (var goal in activeGoals)
            {
                var g = Goals.FirstOrDefault(x => x.Id == goal.Id);
                if (g != null)
                {
                    g.Reset(goal);
                    OnGoalReset?.Invoke(this, GoalValue<T>.Create(g, goal));
                }
            }
        }

        public GoalValue<T> GetActive(int index)
        {
            // An empty list gives null; an index past its end throws from the List indexer.
            if (activeGoals != null && activeGoals.Any())
            {
                var data = activeGoals[index];
                return new GoalValue<T>()
                {
                    Value = data,
                    Goal = Goals.First(x => x.Id == data.Id)
                };
            }

            return null;
        }

        public void UpdateGoals()
        {
            if (!Active)
            {
                return;
            }

            for (int i = 0; i < activeGoals.Count; i++)
            {
                var active = GetActive(i);

                if (active != null)
                {
                    active.Goal.UpdadeGoal(active.Value);
                }
            }
        }

        public virtual void ClaimGoal(GoalValue<T> active)
        {
            // Only a finished, unclaimed goal can be claimed, so repeated calls do nothing. A
            // countdown already running is shared by later claims rather than restarted.
            if (active.Value.IsFinished && !active.Value.IsClaimed)
            {
                active.Value.IsClaimed = true;
                if (!myTimer.Running)
                {
                    myTimer.AddTimer(RefreshQuestTimer.TimeSpan);
                }

                Save();
                OnGoalClaimed?.Invoke(this, active);
            }
        }

        protected void ChangeGoal(GoalValue<T> active)
        {
            // The dynamic value is reused in place: its Id changes and the new goal resets it, so
            // the slot and its index stay the same.
            int index = activeGoals.IndexOf(x => x.Id == active.Value.Id);
            T newGoal = Goals.Where(x => activeGoals.All(a => a.Id != x.Id)).ToList().SelectRandom();
            if (newGoal != null)
            {
                // Raised before the slot changes, so listeners still see the old goal.
                OnGoalDropped?.Invoke(this, active);
                activeGoals[index].Id = newGoal.Id;
                newGoal.Reset(activeGoals[index]);
                OnGoalAdded?.Invoke(this, GetActive(index));
            }
            else
            {
                // When no unused goal exists, as when Goals holds no more than ActiveGoalsNumber
                // entries, the same goal is reset in place.
                var g = GetActive(index);
                g.Goal.Reset(g.Value);
                OnGoalReset?.Invoke(this, g);
            }
        }

        public string GetGoalCaption(T goal)
        {
            var index = Goals.IndexOf(x => x.Id == goal.Id);

            // Only goals listed in Goals use the overridable GetCaption; any other goal shows its
            // Name.
            if (index >= 0 && index < Goals.Count)
            {
                return GetCaption(goal);
            }
            else
            {
                return goal.Name;
            }
        }

        public virtual string GetCaption(T goal)
        {
            return goal.Name;
        }

        private void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                Save();
            }
            else
            {
                // Reloads from storage through the base class on resume.
                Load();
            }
        }

        private void OnApplicationQuit()
        {
            Save();
        }

        protected override void OnLoaded(GoalSystem loadeData)
        {
            activeGoals = new List<GoalDynamicValue>();
            // Ids no longer in Goals are dropped here; Init tops the list up only on its first
            // run.
            foreach (var goal in loadeData.Data)
            {
                if (Goals.Any(x => x.Id == goal.Id))
                {
                    activeGoals.Add(new GoalDynamicValue()
                    {
                        Id = goal.Id,
                        _initialised = goal.Initialised,
                        _baseValue = goal.BaseValue,
                        IsFinished = goal.Finished,
                        IsClaimed = goal.IsClaimed,
                        Value = goal.Value,
                    });
                }
            }
        }

        protected override GoalSystem OnSave()
        {
            // Mirrors OnLoaded field for field.
            return new GoalSystem()
            {
                Data = activeGoals.Select(x => new GoalData()
                {
                    Id = x.Id,
                    Finished = x.IsFinished,
                    Initialised = x._initialised,
                    BaseValue = x._baseValue,
                    Value = x.Value,
                    IsClaimed = x.IsClaimed,
                }).ToList()
            };
        }
    }
}

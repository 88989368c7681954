/*
 * Runs a chain of goals as a per-type singleton. It keeps a progress entry for every goal in
 * Goals, and ActiveGoal names the current one by Id. Callers use the static GetActiveGoal, which
 * initializes on first use, updates the current goal from its condition and returns it paired with
 * its entry. When that goal is finished, ProcessNextGoal pays rewards through the subclass and
 * then moves to the next entry, a random recurring goal, or -1. It raises OnGoalCompelted and
 * saves. Progress is saved on pause and quit and loaded again on resume.
 */
using System.Collections.Generic;
using System.Linq;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Persistence;
using UnityEngine;

namespace Nordedor.Framework.Goals
{
    public abstract class MonoGoalSystem<T> : PersistentMonoBehaviour<GoalSystem>
        where T : Goal
    {
        public static MonoGoalSystem<T> Instance;
        [BetterList("{0}", "Name")]
        public List<T> Goals;

        public List<GoalDynamicValue> ActiveGoals;
        public int ActiveGoal;
        public bool Active = true;
        private bool loaded;
        protected void Awake()
        {
            // The newest instance wins: an earlier one's GameObject is destroyed so that Instance
            // keeps a single owner.
            if (MonoGoalSystem<T>.Instance != null && MonoGoalSystem<T>.Instance != this)
                Destroy(MonoGoalSystem<T>.Instance.gameObject);

            MonoGoalSystem<T>.Instance = this;
            // Keeps the system alive across scene loads.
            DontDestroyOnLoad(this);
        }

        public abstract void ProcessGoalRewards(GoalValue<T> goal);
        public event System.EventHandler<GoalValue<T>> OnGoalCompelted;

        private void Start()
        {
            if (!this.loaded)
                this.Init();
        }

        private void Init()
        {
            // Starts from a bare entry per goal. Saved progress, if any, is loaded next.
            MonoGoalSystem<T>.Instance.ActiveGoals = MonoGoalSystem<T>.Instance.Goals.Select(x => new GoalDynamicValue
            {
                Id = x.Id
            }).ToList();

            // The system switches itself off when there are no goals, so later calls to
            // UpdateGoals do nothing.
            this.Active = this.Active && MonoGoalSystem<T>.Instance.ActiveGoals.Any();

            // Without a save, the chain starts at the first goal. With a save, ActiveGoal comes
            // from the saved data.
            if (!this.Load() && this.Active)
                this.ActiveGoal = MonoGoalSystem<T>.Instance.ActiveGoals.First().Id;

            // Set here so that Start and GetActiveGoal, whichever comes first, run Init only once.
            this.loaded = true;
        }

        public void Reset()
        {
            foreach (var item in MonoGoalSystem<T>.Instance.ActiveGoals)
            {
                var g = this.Goals.FirstOrDefault(x => x.Id == item.Id);
                if (g != null)
                    g.Reset(item);
            }

            // Restarts the chain at the first entry. First throws if there are no entries.
            this.ActiveGoal = MonoGoalSystem<T>.Instance.ActiveGoals.First().Id;
        }

        public static bool IsActive()
        {
            return MonoGoalSystem<T>.Instance.Active;
        }

        public static void SetActive(bool active)
        {
            MonoGoalSystem<T>.Instance.Active = active;
        }

        public static GoalValue<T> GetActiveGoal()
        {
            if (!MonoGoalSystem<T>.Instance.loaded)
                MonoGoalSystem<T>.Instance.Init();

            MonoGoalSystem<T>.Instance.UpdateGoals();
            return MonoGoalSystem<T>.Instance.GetActive();
        }

        private GoalValue<T> GetActive()
        {
            if (ActiveGoals != null && ActiveGoals.Any())
            {
                // Both lookups use ActiveGoal. After the chain ends with -1, no goal matches and
                // null is returned.
                var goal = this.ActiveGoals.FirstOrDefault(x => x.Id == MonoGoalSystem<T>.Instance.ActiveGoal);
                var fullGoal = this.Goals.FirstOrDefault(x => x.Id == MonoGoalSystem<T>.Instance.ActiveGoal);
                if (fullGoal == null)
                    return null;

                return new GoalValue<T>
                {
                    Value = goal,
                    Goal = fullGoal
                };
            }

            return null;
        }

        public void UpdateGoals()
        {
            if (!this.Active)
                return;

            var active = this.GetActive();
            if (active != null)
                active.Goal.UpdadeGoal(active.Value);
        }

        public void ProcessNextGoal(GoalValue<T> active)
        {
            if (active.Value.IsFinished)
            {
                this.ProcessGoalRewards(active);
                // Advances by list position, not by Id. Example: entries with Ids [3, 5, 8] and 5
                // finished give index 2, so 8 becomes current if it is not finished yet. After 8,
                // the index is 3, which is past the end, so the recurring branch runs.
                var nextIndex = this.ActiveGoals.IndexOf(x => x.Id == active.Value.Id) + 1;
                if (nextIndex >= 0 && nextIndex < this.ActiveGoals.Count
                    && !this.ActiveGoals[nextIndex].IsFinished)
                {
                    this.ActiveGoal = this.ActiveGoals[nextIndex].Id;
                }
                else
                {
                    // Candidates exclude the goal just finished, so the same recurring goal is not
                    // picked twice in a row while others exist.
                    var recuringGoals = this.Goals.Where(y => y.IsRecuring && y.Id != active.Goal.Id).ToList();
                    if (recuringGoals.Any())
                    {
                        var newGoal = recuringGoals.SelectRandom().Id;
                        if (newGoal != -1)
                        {
                            // The finished goal's progress is cleared before switching. The chosen
                            // goal is reset only if it is already finished, so an unfinished
                            // recurring goal keeps its progress.
                            active.Goal.Reset(active.Value);
                            ActiveGoal = newGoal;
                            var newValue = this.ActiveGoals.FirstOrDefault(x => x.Id == newGoal);
                            if (newValue != null && newValue.IsFinished)
                                recuringGoals.First(x => x.Id == newGoal).Reset(newValue);
                        }
                    }
                    else if (active.Goal.IsRecuring)
                    {
                        // With no other recurring goal, a recurring goal restarts itself and stays
                        // current.
                        active.Goal.Reset(active.Value);
                    }
                    else
                    {
                        // The chain has ended: GetActive returns null from here on.
                        this.ActiveGoal = -1;
                    }
                }

                // Raised after ActiveGoal has moved. In the recurring branches, the passed
                // progress has already been reset.
                this.OnGoalCompelted?.Invoke(this, active);

                this.Save();
            }
        }

        public static string GetGoalCaption(T goal)
        {
            // Only goals listed in this system go through the overridable GetCaption. Any other
            // goal shows its plain Name.
            var index = MonoGoalSystem<T>.Instance.Goals.IndexOf(x => x.Id == goal.Id);
            if (index >= 0 && index < MonoGoalSystem<T>.Instance.Goals.Count)
                return MonoGoalSystem<T>.Instance.GetCaption(goal);

            return goal.Name;
        }

        public virtual string GetCaption(T goal)
        {
            return goal.Name;
        }

        private void OnApplicationPause(bool pause)
        {
            // Saves when the app is paused and loads again on resume.
            if (pause)
                this.Save();
            else
                this.Load();
        }

        private void OnApplicationQuit()
        {
            this.Save();
        }

        #region saving stuff

        /// <summary>
        /// Saved entries whose goal was removed are skipped; goals missing from the save get a fresh entry.
        /// </summary>
        protected override void OnLoaded(GoalSystem loadeData)
        {
            // ActiveGoalId is taken as saved even if that goal was removed, in which case
            // GetActive returns null. Entry order follows the save, with new goals appended at the
            // end, and that order decides what ProcessNextGoal advances to.
            this.ActiveGoal = loadeData.ActiveGoalId;
            this.ActiveGoals = new List<GoalDynamicValue>();
            foreach (var goal in loadeData.Data)
            {
                if (this.Goals.Any(x => x.Id == goal.Id))
                {
                    this.ActiveGoals.Add(new GoalDynamicValue
                    {
                        Id = goal.Id,
                        _initialised = goal.Initialised,
                        _baseValue = goal.BaseValue,
                        IsFinished = goal.Finished,
                        Value = goal.Value,
                        IsClaimed = goal.IsClaimed
                    });
                }
            }

            foreach (var goal in this.Goals)
            {
                if (!this.ActiveGoals.Any(x => x.Id == goal.Id))
                    this.ActiveGoals.Add(new GoalDynamicValue { Id = goal.Id });
            }
        }

        protected override GoalSystem OnSave()
        {
            // An ActiveGoal of -1 for an ended chain is saved as well.
            return new GoalSystem
            {
                ActiveGoalId = this.ActiveGoal,
                Data = this.ActiveGoals.Select(x => new GoalData
                {
                    Id = x.Id,
                    Finished = x.IsFinished,
                    Initialised = x._initialised,
                    BaseValue = x._baseValue,
                    Value = x.Value,
                    IsClaimed = x.IsClaimed
                }).ToList()
            };
        }
        #endregion
    }

    /// <summary>
    /// The save shape for MonoGoalSystem: the current goal's Id plus one record per goal.
    /// </summary>
    [System.Serializable]
    public class GoalSystem
    {
        public int ActiveGoalId;
        public List<GoalData> Data;
    }

    /// <summary>
    /// Progress record as stored. DailyGoalsManager writes it too.
    /// </summary>
    [System.Serializable]
    public class GoalData
    {
        public int Id;
        public bool Initialised;
        public bool Finished;
        public int BaseValue;
        public int Value;
        public bool IsClaimed;
    }
}

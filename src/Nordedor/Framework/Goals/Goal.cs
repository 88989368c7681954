/*
 * Defines a goal as an asset: id, localized name and description, target value, the condition it
 * measures and its interval and recurring flags. Progress is not stored on the asset but in a
 * GoalDynamicValue that callers pass to UpdadeGoal and Reset, so one asset can drive several
 * progress records. For interval goals, progress is the condition's current value minus a baseline
 * captured on the first update after a reset. OnGoalFinished fires once, when progress first
 * reaches ValueToAchieve.
 */
using System;
using UnityEngine;
using Nordedor.Framework.Core.Localization;

namespace Nordedor.Framework.Goals
{
    public abstract class Goal : ScriptableObject
    {
        [SerializeField]
        private int id;
        [SerializeField]
        private TextReference name;
        [SerializeField]
        private TextReference description;

        public int ValueToAchieve;
        public GoalCondition Condition;
        public Sprite Graphic;
        public bool IsIntervalContition;
        public bool IsRecuring;

        public string Name => this.name.Value;
        /// <summary>
        /// ValueToAchieve fills the {0} placeholder of the localized description.
        /// </summary>
        public string Description => string.Format(this.description.Value, this.ValueToAchieve);

        public event EventHandler<GoalDynamicValue> OnGoalFinished;

        public int Id { get => this.id; set => this.id = value; }

        public void UpdadeGoal(GoalDynamicValue values)
        {
            // An interval goal records the condition's value as its baseline on the first update
            // after a reset.
            if (!values._initialised && this.IsIntervalContition)
            {
                values._baseValue = this.Condition.GetGoalConditionValue();
                values._initialised = true;
            }


            // Example: an interval goal whose condition reads 120 at reset gets baseline 120 and
            // value 0. A later reading of 135 gives value 15. A non-interval goal just takes the
            // raw reading.
            values.Value = this.Condition.GetGoalConditionValue() - ((values._initialised && this.IsIntervalContition) ? values._baseValue : 0);
            // Adding _baseValue to both sides cancels out, so this checks Value >= ValueToAchieve.
            // The IsFinished check makes the event fire once until Reset clears it, and IsClaimed
            // is left untouched.
            if (values._baseValue + values.Value >= values._baseValue + this.ValueToAchieve && !values.IsFinished)
            {
                values.IsFinished = true;
                this.OnGoalFinished?.Invoke(this, values);
            }
        }

        public void Reset(GoalDynamicValue values)
        {
            values._initialised = false;
            values.IsFinished = false;
            values.Value = 0;
            values.IsClaimed = false;
            // Recomputes at once, so an interval goal gets its new baseline at reset time. A
            // non-interval goal whose condition already meets the target finishes immediately.
            this.UpdadeGoal(values);
        }

        protected bool Equals(Goal other)
        {
            // Conditions are matched by the name of their runtime type, not by instance. The bare
            // other.Condition uses Unity's object-to-bool test.
            return this.Id == other.Id
                && string.Equals(this.Name, other.Name)
                && other.IsIntervalContition == this.IsIntervalContition
                && !this.IsIntervalContition
                && this.ValueToAchieve == other.ValueToAchieve
                && (this.Condition != null
                    && other.Condition
                    && Equals(this.Condition.GetType().Name, other.Condition.GetType().Name)
                    && other.IsRecuring == this.IsRecuring);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((Goal)obj);
        }

        public override int GetHashCode()
        {
            // Combines Id, Name, ValueToAchieve and the condition's hash with the usual
            // multiply-by-397-and-xor pattern. Name is the localized text.
            var hashCode = this.Id;
            hashCode = (hashCode * 397) ^ (this.Name != null ? this.Name.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ this.ValueToAchieve;
            hashCode = (hashCode * 397) ^ (this.Condition != null ? this.Condition.GetHashCode() : 0);
            return hashCode;
        }
    }
}

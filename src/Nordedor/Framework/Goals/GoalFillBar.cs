/*
 * A UI widget that shows one goal's progress as a fill bar with caption, description, icon and a
 * claim button. Subclasses decide whether it is active, which goal it shows, how captions read and
 * what claiming does. On enable, an active widget refreshes itself. When no goal is available, the
 * whole object is hidden. A finished goal swaps the bar label for the claim button.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Nordedor.Framework.Components;
using Nordedor.Framework.Core.Extensions;

namespace Nordedor.Framework.Goals
{

    public abstract class GoalFillBar<T> : FillBar<TexMeshAdditionAnimationScript>
            where T : Goal
    {

        public Image GoalGraphic;
        public TextMeshProUGUI Label;
        public TextMeshProUGUI DescriptionText;
        public TextMeshProUGUI ClaimLabel;
        public Button ClaimButton;

        /// <summary>
        /// Id of the goal last passed to Refresh.
        /// </summary>
        private int activeGoal;

        protected abstract bool IsActive();
        protected abstract void Claim();
        protected abstract string GetGoalCaption(T goal);
        protected abstract string GetGoalDescription(T goal);
        protected abstract GoalValue<T> GetGoal();

        private void Start()
        {
            // Init, empty by default, runs only for active widgets.
            if (this.IsActive())
                this.Init();
        }

        protected virtual void Init()
        {

        }

        protected virtual void OnEnable()
        {
            if (this.IsActive())
                this.UpdateGoal();
        }

        public void ClaimClick()
        {
            this.Claim();
        }

        protected void UpdateGoal()
        {
            var goal = this.GetGoal();
            // A null goal, for example after a goal chain has run out, hides the widget instead of
            // refreshing it.
            if (goal != null)
                this.Refresh(goal);
            else
                this.gameObject.Deactivate();
        }

        public virtual void Refresh(GoalValue<T> goal)
        {
            this.gameObject.Activate();
            // The fill runs from the current progress toward the goal's target.
            this.SetFill(goal.Value.Value, goal.Goal.ValueToAchieve, false, 1);
            this.Label.text = this.GetGoalCaption(goal.Goal);
            this.DescriptionText.text = this.GetGoalDescription(goal.Goal);
            this.GoalGraphic.sprite = goal.Goal.Graphic;
            this.activeGoal = goal.Goal.Id;

            if (goal.Value.IsFinished)
            {
                this.ClaimButton.gameObject.Activate();
                // This branch only runs for finished goals, so the button is clickable exactly
                // while the goal is unclaimed.
                this.ClaimButton.interactable = goal.Value.IsFinished && !goal.Value.IsClaimed;
                this._BarLabel.gameObject.Deactivate();

            }
            else
            {
                this.ClaimButton.gameObject.Deactivate();
                this._BarLabel.gameObject.Activate();
            }

            this.SetClaimLable(goal);
        }

        protected virtual void SetClaimLable(GoalValue<T> goal)
        {
            // Fixed English strings. Subclasses can override this to change them.
            this.ClaimLabel.text = goal.Value.IsClaimed ? "Claimed" : "Claim";
        }
    }
}

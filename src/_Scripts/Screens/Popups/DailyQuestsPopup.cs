/*
 * Lists daily goals in two panels. When either panel raises a claim, the goal's rewards are turned
 * into reward amounts through the chest rewards config. The chest reward popup then opens with the
 * goal's doubling flag and the goal's name as its source tag.
 */
using _Scripts.Game.Goals;
using _Scripts.Inventory;
using _Scripts.Players;
using _Scripts.Rewards;
using _Scripts.Rewards.RewardServices;
using _Scripts.UI.Goals;
using Nordedor.Framework.MetaRewards.Amounts;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.ScreenManager.Base;
using UnityEngine.UI;
using TMPro;
using Nordedor.Framework.Components;
using Nordedor.Framework.Goals;
using Zenject;

namespace _Scripts.Screens.Popups
{
    [View("DailyQuestsPopup", keepInMemory: true, animate: true)]
    public class DailyQuestsPopup : BasePopupScreen
    {
        public ChestRewardsConfig ChestRewards;
        public DailyGoalsPanel DailyGoals;
        public MultipleGoalsPanel MultipleDailyGoals;

        protected override void Start()
        {
            base.Start();
            // Both panels share one handler.
            DailyGoals.OnGoalClaim += GoalClaim;
            MultipleDailyGoals.OnGoalClaim += GoalClaim;
        }

        private void GoalClaim(object sender, GoalValue<HeroesGoal> e)
        {
            var rewards = ChestRewards.GetRewards(e.Goal.Rewards);
            _screenManager.ShowScreen<ChestRewardPopup>().WithParams(rewards, e.Goal.CanDoubleRewards, e.Goal.Name);
        }
    }
}

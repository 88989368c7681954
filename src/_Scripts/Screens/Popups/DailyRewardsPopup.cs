/*
 * When the timed rewards panel reports a claimed portion, converts its reward through the chest
 * rewards config and opens the chest reward popup with the portion's chest type, which sets the
 * chest image; doubling stays off because that overload's default is used.
 */
using _Scripts.Rewards;
using _Scripts.Rewards.RewardServices;
using _Scripts.Rewards.TimedRewards;
using _Scripts.UI.Rewards;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.ScreenManager.Base;

namespace _Scripts.Screens.Popups
{
    [View("DailyRewardsPopup", keepInMemory: true, animate: true)]
    public class DailyRewardsPopup : BasePopupScreen
    {
        public ChestRewardsConfig ChestRewards;
        public TimedRewardsPanel TimedRewardsPanel;
        
        protected override void Start()
        {
            base.Start();
            TimedRewardsPanel.OnPortionClaim += TimedRewardsPanelOnPortionClaim;
        }

        private void TimedRewardsPanelOnPortionClaim(object sender, TimedRewardPortion e)
        {
            var rewards = ChestRewards.GetRewards(e.Reward);
            _screenManager.ShowScreen<ChestRewardPopup>().WithParams(rewards, e.Reward.Chest.Type);
        }
    }
}

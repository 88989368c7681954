/*
 * Shows the rewards of an opened chest or completed goal, grants them, and can double the
 * doublable ones after a rewarded ad. A WithParams overload stores the reward list and a source
 * name right away, then defers UI setup. In that deferred step, Init hides the navigation panel,
 * decides whether the double button shows and claims every reward through the service the factory
 * picks for it. The rewards controller raises claim and continue events that are handled here.
 * Continuing closes the popup and sends an icon from the summary panel toward the matching target
 * for each reward, and the source name later tags the ad placement.
 */
using System.Collections.Generic;
using System.Linq;
using _Scripts.Rewards.RewardServices;
using _Scripts.UI.Rewards;
using Assets.Ads;
using DG.Tweening;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Singleton;
using Nordedor.Framework.MetaRewards;
using Nordedor.Framework.MetaRewards.Amounts;
using Nordedor.Framework.MetaRewards.RewardChest;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.ScreenManager.Base;
using TMPro;

namespace _Scripts.Screens.Popups
{
    [View("ChestRewardPopup", keepInMemory: true)]
    public class ChestRewardPopup : BasePopupScreen
    {
        public UI.Rewards.ChestRewardsController RewardControler;
        public ChestRewardsConfig RewardsConfig;
        public TextMeshProUGUI _Caption;
        public ScriptableRewardAmountServiceFactory RewardServiceFactory;
        public UnityEngine.UI.Button DoubleRewardButton;
        public UnityEngine.UI.Image DoubleRewardCurrency;

        [Zenject.InjectAttribute] private UI.Navigation.NavigationPanel navigationPanel;
        [BetterList("{0}", "RewardType.Type")]
        public List<RewardAmountTarget> RewardAmountsTargets;

        /// <summary>
        /// Holds the caller's list itself, so the doubling in DoubleReward changes Amount on the
        /// caller's reward objects too.
        /// </summary>
        private List<RewardAmount> rewards;

        private string rewardType;

        private void Start()
        {
            base.Start();
            // Claim events from the controller go straight to a reward service, separately from
            // the claims made in Init.
            RewardControler.OnRewardCalim += ClaimReward;
            RewardControler.OnContinueClick += Continue;
        }

        public override void Back()
        {
            // The back action is ignored until the controller reports it has completed.
            if (RewardControler.Completed)
            {
                base.Back();
            }
        }

        private void Continue(object sender, int e)
        {
            Back();
            foreach (var rew in rewards)
            {
                // The first target whose reward type matches the reward's runtime type is used;
                // rewards with no matching target get no flying graphic.
                var target = RewardAmountsTargets.FirstOrDefault(x => x.RewardType.Type.IsInstanceOfType(rew));
                if (target != null)
                    CreateFlyingRreward(rew, target);
            }
        }

        private void CreateFlyingRreward(RewardAmount rew, RewardAmountTarget target)
        {
            var rewardType = RewardsConfig.GetRewardTypeCount(rew);
            var graphics = RewardHelper.SpawnRewardGraphics(
                RewardControler.SumarizePanel.transform.position,
                target.Target.transform.position,
                rewardType.Type.Icon);
            // Reparented under the screen manager's canvas, so the graphic sits outside this
            // popup's hierarchy.
            graphics.transform.SetParent(_screenManager.Canvas.transform);
            rewardType.Decorations.ForEach(x => x.Decorate(graphics._Graphic));
        }

        private void ClaimReward(object sender, RewardAmount e)
        {
            var rewardService = RewardServiceFactory.GetService(e);
            rewardService.Claim(e);
        }

        public ChestRewardPopup WithParams(List<RewardAmount> rewards, RewardChestType rewardGraphic, bool doubleRewardsAvaliable = false)
        {
            this.rewards = rewards;
            // The chest type's name becomes the source tag appended to the double-reward ad
            // placement.
            this.rewardType = rewardGraphic.name;
            EnsureAfterStartRun(() =>
            {
                RewardControler.ChestImage.sprite = rewardGraphic.Icon;
                Init(doubleRewardsAvaliable);
                RewardControler.Clear();
                RewardControler.SetRewards(rewards, rewardGraphic);
            });
            return this;
        }

        public ChestRewardPopup WithParams(List<RewardAmount> rewards, bool doubleRewardsAvaliable = false, string source = "goal")
        {
            this.rewards = rewards;
            this.rewardType = source;
            EnsureAfterStartRun(() =>
            {
                Init(doubleRewardsAvaliable);
                RewardControler.Clear();
                RewardControler.SetRewards(rewards);
            });
            return this;
        }

        private void Init(bool doubleRewardsAvaliable)
        {
            navigationPanel.Hide();
            // The button shows only when the caller allows doubling, at least one reward is
            // increasable and a rewarded ad is ready; a goal that allows doubling but pays only
            // non-increasable rewards shows no button.
            bool updateDoubleRewardVisibiling = doubleRewardsAvaliable && HasDoublableReward() && AdsHelper.Instance.IsReadyAny(AdType.Rewarded);
            DoubleRewardButton.gameObject.SetActive(updateDoubleRewardVisibiling);
            if(updateDoubleRewardVisibiling)
                DoubleRewardCurrency.sprite = GetCurrencySprite();
            // Rewards are granted as soon as the popup is set up, not when the player collects.
            foreach (var reward in rewards)
            {
                var rewardService = RewardServiceFactory.GetService(reward);
                rewardService.Claim(reward);
            }
        }

        private UnityEngine.Sprite GetCurrencySprite()
        {
            // First cannot throw here because Init only calls this after HasDoublableReward
            // returned true.
            return rewards.First(x => x.IsIncreasable).RewardGraphic;
        }

        private bool HasDoublableReward()
        {
            return rewards.Any(x => x.IsIncreasable);
        }

        public void DoubbleRewardClick()
        {
            // The doubling and the hiding of the button run only inside the callback passed to
            // ShowRewarded.
            AdsHelper.Instance.ShowRewarded(() =>
            {
                DoubleReward();
                DoubleRewardButton.gameObject.SetActive(false);
            }, "Double_reward_" + rewardType, "POSITION_DEFAULT", 1f);
        }

        private void DoubleReward()
        {
            // Claim runs before the doubling, so the service gets each reward with its original
            // Amount: a reward of 50 is claimed again at 50, then Amount becomes 100 so the
            // refreshed panel shows the total.
            foreach (var rew in rewards.Where(x => x.IsIncreasable))
            {
                var rewardServie = RewardServiceFactory.GetService(rew);
                rewardServie.Claim(rew);
                rew.Amount *= 2;
            }

            RewardControler.Refresh();
        }

        public void Collect()
        {   
            Back();
        }
    }
}

/*
 * Plays a chest opening screen that reveals rewards one card at a time and then shows them all in
 * a summary panel. SetRewards with a chest prepares the animated path. Open plays the chest
 * animation and, after one second, uncovers the first reward. Each later Click speeds up a running
 * reveal or uncovers the next reward; once all are shown, it moves the last card to the summary
 * and scales in the summary and the Continue button. The overload without a chest skips the
 * animation and builds the summary at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using _Scripts.Players;
using _Scripts.Rewards;
using _Scripts.Rewards.RewardServices;
using Nordedor.Framework.Components;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Logging;
using Nordedor.Framework.MetaRewards;
using Nordedor.Framework.MetaRewards.Amounts;
using Nordedor.Framework.MetaRewards.RewardChest;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Log = Nordedor.Framework.Core.Logging.Log;

namespace _Scripts.UI.Rewards
{
    public class ChestRewardsController : MonoBehaviour
    {
        public Transform RewardPanel;
        public Image ChestImage;
        public Image OpenChestImage;
        public AnimationBasic UncoverCardAnimation;
        public Image CoveredCardImage;

        public TexMeshAdditionAnimationScript RewardCountText;
        public Transform SumarizePanel;
        public RewardPrefabService RewardPrefabService;
        public Transform ContinueButton;
        public Animator ChestAnimator;

        public bool Completed;
        public event EventHandler<RewardAmount> OnRewardCalim;
        public event EventHandler<int> OnContinueClick;

        /// <summary>
        /// This count is shown on RewardCountText; each reveal lowers it by one, and reaching zero
        /// sets Completed.
        /// </summary>
        private int unclaimedCount;
        /// <summary>
        /// Holds the instantiated cards in reveal order, so rewardPrefabs[i] shows rewards[i].
        /// MoveToSumarize relies on this order.
        /// </summary>
        private List<RewardPrefab> rewardPrefabs = new List<RewardPrefab>();
        private List<RewardAmount> rewards;
        /// <summary>
        /// Index of the next reward to reveal; the card at this index minus one is the one still
        /// shown in the reveal panel.
        /// </summary>
        private int uncoverRewardIndex;
        private bool uncovering;
        private bool opened;

        [Inject] private PlayerDetails player;
        
        private void OnDisable()
        {
            // SpeedUp sets the global time scale to 5, so disabling the screen mid-reveal must
            // restore it or the whole game keeps running fast.
            Time.timeScale = 1;
            Clear();
        }

        public void SetRewards(List<RewardAmount> rewards, RewardChestType chest)
        {
            Completed = false;
            RewardPanel.gameObject.Deactivate();
            this.rewards = rewards;
            ChestImage.sprite = chest.Icon;
            OpenChestImage.sprite = chest.OpenedGraphic;
            unclaimedCount = this.rewards.Count;
            ChestAnimator.gameObject.Activate();
            RefreshCount();
        }

        public void SetRewards(List<RewardAmount> rewards)
        {
            RewardPanel.gameObject.Deactivate();
            // Every card is instantiated and moved straight into the summary. The scale-in tween
            // returned by each UncoverReward plays on its own, outside any sequence.
            ChestAnimator.gameObject.Deactivate();
            this.rewards = rewards;

            for (int i = 0; i < rewards.Count; i++)
            {
                RewardAmount reward = rewards[i];
                UncoverReward(reward);
                MoveToSumarize(i);
            }

            // Setting the index to the end makes Click skip further reveals.
            uncoverRewardIndex = rewards.Count;

            Sumarize();

            Completed = true;
        }

       
        public void Clear()
        {
            uncoverRewardIndex = 0;
            uncovering = false;
            opened = false;
            SumarizePanel.transform.DOKill();
            // The summary panel and Continue button are collapsed on Y so that Sumarize can scale
            // them in from zero.
            SumarizePanel.transform.localScale = new Vector3(1, 0, 1);
            ContinueButton.transform.DOKill();
            ContinueButton.transform.localScale = new Vector3(1, 0, 1);
            CoveredCardImage.transform.DOScaleX(0, 0);
            foreach (RewardPrefab rewardPrefab in rewardPrefabs)
            {
                Destroy(rewardPrefab.gameObject);
            }

            rewardPrefabs.Clear();
        }

        /// <summary>
        /// SetRewards must run before this, since the reveal branch reads rewards.Count.
        /// </summary>
        public void Click()
        {
            Log.Debug("click");
            if (uncovering)
            {
                Log.Debug("Sppedup");
                SpeedUp();
                return;
            }
            else if (!uncovering && uncoverRewardIndex < rewards.Count)
            {
                Log.Debug("uncover");
                Uncover();
                return;
            }
            else if (Completed)
            {
                Log.Debug("Sppedup");
            }

            // Reached once every reward is revealed. Example with three rewards: after the third
            // reveal the index is 3, so the next click moves card 2 into the summary and shows the
            // summary.
            MoveLastToSumarize();
            Sumarize();
        }

        public void Open()
        {
            Log.Debug("openclick");
            // During the one-second wait, uncovering is already true and opened is still false, so
            // repeat presses are ignored. After opening, presses act as Click.
            if (!opened && !uncovering)
            {
                uncovering = true;
                ChestAnimator.SetTrigger("Open");
                DOTween.Sequence().AppendInterval(1).AppendCallback(() =>
                {
                    opened = true;
                    Uncover();
                    RewardPanel.gameObject.Activate();
                });
            }
            else if (opened)
            {
                Click();
            }
        }

        public void Continue()
        {
            OnContinueClick?.Invoke(this, rewards.Count);
        }

        public void Refresh()
        {
            foreach (RewardPrefab rewardPrefab in rewardPrefabs)
            {
                rewardPrefab.Refresh();
            }
        }

        private void Uncover()
        {
            Log.Debug("Really uncovering " + uncoverRewardIndex);
            uncovering = true;
            ChestAnimator.SetTrigger("Reward");
            // Before the next card appears, the previous card moves from the reveal panel to the
            // summary; the first reveal has no previous card.
            if (uncoverRewardIndex - 1 >= 0)
            {
                MoveToSumarize(uncoverRewardIndex - 1);
            }

            UncoverCardAnimation.PlayOnIndex();
            DOTween.Sequence()
                .AppendInterval(0.1f)
                .Append(CoveredCardImage.transform.DOScaleX(1, 0f))
                .AppendCallback(() =>
                {
                    // The counter animates from its current value by minus one before the field
                    // itself is decremented.
                    RewardCountText.AnimateAddCount(unclaimedCount, -1);
                    unclaimedCount--;
                })
                .AppendInterval(UncoverCardAnimation.Animations[0].length)
                .Append(CoveredCardImage.transform.DOScaleX(0, 0.1f))
                .Append(UncoverReward(rewards[uncoverRewardIndex]))
                .AppendCallback(() =>
                {
                    // The index, time scale and uncovering flag change only at the end of the
                    // sequence, so a click during the sequence goes to SpeedUp.
                    uncoverRewardIndex++;
                    Time.timeScale = 1;
                    uncovering = false;

                    if (unclaimedCount <= 0)
                    {
                        Completed = true;
                    }
                });


        }

        private void MoveToSumarize(int index)
        {
            rewardPrefabs[index].transform.SetParent(SumarizePanel);
            rewardPrefabs[index].transform.localScale = Vector3.one;
            rewardPrefabs[index].transform.eulerAngles = Vector3.zero;
        }


        private void SpeedUp()
        {
            Time.timeScale = 5.0f;
        }

        private void RefreshCount()
        {
            RewardCountText.SetCount(unclaimedCount);
        }

        private Tween UncoverReward(RewardAmount reward)
        {
            // The card is stretched to fill RewardPanel and starts collapsed on X; the returned
            // tween opens it. The card is added to rewardPrefabs at the same index as its reward.
            RewardPrefab rewardPrefab = Instantiate(RewardPrefabService.GetRewardPrefab(reward));
            rewardPrefab.transform.SetParent(RewardPanel);
            rewardPrefab.gameObject.Activate();
            rewardPrefab.transform.localScale = new Vector3(0, 1, 1);
            rewardPrefab.transform.localPosition = Vector3.zero;
            rewardPrefab.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            rewardPrefab.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            rewardPrefab._MainPanel.transform.localPosition = Vector3.zero;
            rewardPrefab.SetReward(reward,player);
            rewardPrefabs.Add(rewardPrefab);
            return rewardPrefab.transform.DOScaleX(1, .1f);
        }

        private void Sumarize()
        {
            DOTween.Sequence()
                .Append(SumarizePanel.transform.DOScaleY(1, .5f))
                .Append(ContinueButton.transform.DOScaleY(1, .2f));
        }

        private void MoveLastToSumarize()
        {
            // With no rewards uncovered the index is -1, which this check skips.
            if (uncoverRewardIndex - 1 >= 0 && uncoverRewardIndex - 1 < rewardPrefabs.Count)
            {
                MoveToSumarize(uncoverRewardIndex - 1);
            }
        }
    }
}

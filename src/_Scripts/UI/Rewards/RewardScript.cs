/*
 * Shows one in-game currency reward, with icon, optional caption and amount text, and passes it to
 * a currency-change event when claimed. SetReward must come first, because Multiply and claiming
 * both read the stored Reward. Multiply only extends the displayed text; claiming invokes
 * ChangeEvent once with the stored Reward, which Multiply does not change.
 */
using DG.Tweening;
using TMPro;
using Nordedor.Framework.Components;
using Nordedor.Framework.Components.Panels;
using Nordedor.Framework.Currencies.ScriptableObjects;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.UI.Rewards
{
    public class RewardScript : MonoBehaviour, IIdentificable
    {
        public Image RewardIcon;
        public CountingTexMeshProAnimation _RewardCountText;
        public Text RewardDescriptionText;

        public InGameReward Reward;
        /// <summary>
        /// RewardsPanel uses Id as the index of this instance's reward in its list.
        /// </summary>
        public int Id { get; set; }
        
        public Events.ChangeGameCurrencyEvent ChangeEvent;

        private int _multyRewardSpawned = 0;

        public void SetReward(InGameReward reward)
        {
            Reward = reward;
            RewardIcon.sprite = reward.Type.Icon;
            
            // The description label is optional and is skipped when unassigned.
            if (RewardDescriptionText != null) 
                RewardDescriptionText.text = reward.Type.GetCaption();
            
            _RewardCountText._Text.text = Reward.Value.ToString();
            // Resetting the scale undoes the shrink that ClaimReward applies, so a reused instance
            // shows its amount again.
            _RewardCountText.transform.localScale = Vector3.one;
            _multyRewardSpawned = 1;
        }
        
        public void Multiply(int times)
        {
            // Appends one " + value" per extra multiple to whatever text is already there. For
            // example, value 50 and times 3 turn "50" into "50 + 50 + 50"; a times of 1 or less
            // leaves the text as it is.
            for (var index = 1; index < times; index++)
            {
                var text = _RewardCountText._Text;
                text.text += $" + {Reward.Value}";
            }

            _multyRewardSpawned = times;
        }

        public void ClaimReward(Transform destination)
        {
            // The amount text shrinks to zero over 0.3 seconds, while the claim fires at once
            // without waiting for the tween.
            _RewardCountText.transform.DOScale(Vector3.zero, 0.3f);
            Claim();
        }
        
        public void ClaimRewardSilent()
        {
            Claim();
        }

        private void Claim()
        {
            ChangeEvent.Invoke(Reward);
        }
    }
}

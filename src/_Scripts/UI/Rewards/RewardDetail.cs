/*
 * Holds a reward's name, value and icon widgets. SetDetails fills all three, while RefreshValue
 * changes only the value text and leaves the name and icon as they were.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.UI.Rewards
{
    public class RewardDetail : MonoBehaviour
    {
        public TextMeshProUGUI RewardName;
        public TextMeshProUGUI RewardValue;
        public Image RewardIcon;

        public void SetDetails(string rewardName, string rewardValue, Sprite rewardIcon)
        {
            RewardName.text = rewardName;
            RewardValue.text = rewardValue;
            RewardIcon.sprite = rewardIcon;
        }

        public void RefreshValue(string rewardValue)
        {
            RewardValue.text = rewardValue;
        }
    }
}

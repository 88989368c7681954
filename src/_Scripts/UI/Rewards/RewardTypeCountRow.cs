/*
 * Row showing a reward type's icon, with its decorations applied in turn on top of it, and its
 * amount.
 */
using Nordedor.Framework.MetaRewards;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.UI.Rewards
{
    public class RewardTypeCountRow :MonoBehaviour
    {
        public Image TypeIcon;
        public TextMeshProUGUI Label;

        public void SetRewardCount(RewardTypeCount count)
        {
            TypeIcon.sprite = count.Type.Icon;
            count.Decorations.ForEach(x=>x.Decorate(TypeIcon));
            // Equal min and max show one number, for example 2; otherwise a range, as in "1 - 3".
            Label.text = count.MinAmount == count.MaxAmount ? count.MinAmount.ToString() : $"{count.MinAmount} - {count.MaxAmount}";
        }
    }
}

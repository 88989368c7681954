/*
 * Shows one currency reward: SetReward keeps the CurrencyChange in Reward, then displays the
 * currency's icon and the change's Value as text.
 */
using TMPro;
using Nordedor.Framework.Currencies;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Popup
{
    public class LeaderboardReward : MonoBehaviour
    {
        public Image RewardIcon;
        public TextMeshProUGUI Count;

        public CurrencyChange Reward;

        public void SetReward(CurrencyChange currency)
        {
            Reward = currency;

            RewardIcon.sprite = currency.Currency.Icon;
            Count.text = currency.Value.ToString();
        }
    }
}

/*
 * Shows a unit count as a fill bar and as "alive/total" text, and its fill can also show a healing
 * timer.
 */
using TMPro;
using Nordedor.Framework.ScriptableAssets;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.UI.FightDetailPopup
{
    public class UnitCardHealthPanel : MonoBehaviour
    {
        public Image CountFill;
        public TextMeshProUGUI CountText;
        public IdBasedColor TextColor;

        public void SetUnit(int unitsAlive, int cardCount)
        {
            // For 3 of 5 the fill is 0.6 and the text reads "3/5"; below full the text takes
            // colour 0, and at full the default colour.
            CountFill.fillAmount = (float)unitsAlive / (float)cardCount;
            CountText.text = string.Format("{0}/{1}", unitsAlive, cardCount);
            if (TextColor != null)
                CountText.color = (unitsAlive < cardCount ? TextColor.GetColor(0) : TextColor._Default);
        }

        public void UpdateHealthTimer(float timeToheal)
        {
            CountFill.fillAmount = timeToheal;
        }
    }
}

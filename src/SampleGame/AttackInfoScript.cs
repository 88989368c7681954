using _Scripts.Units;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SampleGame
{
    /// <summary>
    /// The card over a targeted unit: the damage the attack deals and the units it kills, from
    /// the least to the most.
    /// </summary>
    public class AttackInfoScript : MonoBehaviour
    {
        public TextMeshProUGUI Damage;
        public TextMeshProUGUI Kills;
        public Image AttackIcon;

        public void SetAttackResult(AttackPrewiev preview)
        {
            Damage.text = Range(Mathf.RoundToInt(preview.Minimum.Damage), Mathf.RoundToInt(preview.Maximum.Damage));
            Kills.text = Range(preview.Minimum.StackDead, preview.Maximum.StackDead);
            AttackIcon.sprite = preview.AttackIcon;
        }

        private static string Range(int min, int max)
        {
            return min == max ? min.ToString() : min + "-" + max;
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}

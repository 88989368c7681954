/*
 * Shows a fraction's icon and name; SetFraction copies both from the given Fraction each time it
 * is called.
 */
using _Scripts.Fractions;
using TMPro;
using UnityEngine.UI;

namespace _Scripts.UI.Common
{
    public class FractionHeader : UnityEngine.MonoBehaviour
    {
        public Image FractionIcon;
        public TextMeshProUGUI FractionName;

        public void SetFraction(Fraction fraction)
        {
            FractionIcon.sprite = fraction.Icon;
            FractionName.text = fraction.name;
        }
    }
}

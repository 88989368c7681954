/*
 * Displays a hero's maximum mana, not its current amount, as text in a TextMeshPro label.
 */
using _Scripts.Players;
using TMPro;
using UnityEngine;

namespace _Scripts.UI.Mana
{
    public class HeroMana : MonoBehaviour
    {
        public TextMeshProUGUI ManaCount;

        public void SetMana(IPlayerHero hero)
        {
            ManaCount.text = hero.MaxMana.ToString();
        }
    }
}

/*
 * Fills a hero's icon and name, plus the level text and avatar when those are assigned. SetHero is
 * virtual, so derived headers can replace or extend it.
 */
using _Scripts.Players;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.UI.Common
{
    public class HeroHeader : MonoBehaviour
    {
        public Image Icon;
        public Image Avatar;
        public TextMeshProUGUI NameText;
        public TextMeshProUGUI LevelText;

        public virtual void SetHero(IPlayerHero hero, int playerNumber = 0)
        {
            this.Icon.sprite = hero.Hero.Icon;
            this.NameText.text = hero.Hero.Name;
            if (this.LevelText != null)
            {
                // A hero at max level shows "Max" rather than a number.
                this.LevelText.text = hero.IsMaxLevel ? "Max" :  $"{hero.Level}";
            }
            if (this.Avatar != null)
            {
                this.Avatar.sprite = hero.Hero.Avatar;
                // Player 0 keeps an x scale of 1; any other number sets x to -1, mirroring the
                // avatar horizontally. The y and z scale are kept.
                this.Avatar.transform.localScale = new Vector3(playerNumber == 0 ? 1 : -1, Avatar.transform.localScale.y, Avatar.transform.localScale.z);
            }
        }
    }
}

/*
 * Extends the hero header: SetHero runs the base setup first, then adds the fraction icon and name
 * and the hero description, all taken from hero.Hero.
 */
using _Scripts.Npc;
using _Scripts.Players;
using TMPro;
using UnityEngine.UI;

namespace _Scripts.UI.Common
{
    public class FractionHeroHeader : HeroHeader
    {
        public Image FractionIcon;
        public TextMeshProUGUI FractionName;
        public TextMeshProUGUI Description;

        public override void SetHero(IPlayerHero hero, int playerNumber = 0)
        {
            base.SetHero(hero, playerNumber);

            FractionIcon.sprite = hero.Hero.Fraction.Icon;
            FractionName.text = hero.Hero.Fraction.name;

            Description.text = hero.Hero.Description;
        }
    }
}

/*
 * Shows a hero's level and progress inside the current level's XP range from HeroLevelConfig.
 * SetHero sets the values at once, while AnimateExperianceGain previews an added gain with a fill
 * tween.
 */
using _Scripts.Players;
using DG.Tweening;
using Nordedor.Framework.UnityComponents.Components.ScriptableObjects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.UI.Common
{
    public class HeroLevelDetails : MonoBehaviour
    {
        public Image ExperianceFill;

        public LevelConfiguartion HeroLevelConfig;

        public TextMeshProUGUI HeroLevelText;
        public TextMeshProUGUI HeroExperinece;

        public void SetHero(IPlayerHero hero)
        {
            this.HeroLevelText.text = hero.IsMaxLevel ? "Max" : $"{hero.Level}";

            var levelRange = HeroLevelConfig.GetLevelXPRange(hero.Level);

            if (HeroExperinece != null)
            {
                // Progress is measured from the range start x to its end y. With range (100, 250)
                // and 160 XP the text reads "60/150" and the fill is 0.4. At max level the raw XP
                // and a full bar are shown.
                HeroExperinece.text = hero.IsMaxLevel ? hero.Experience.ToString() : $"{hero.Experience - levelRange.x}/{levelRange.y - levelRange.x:F0}";
            }

            this.ExperianceFill.fillAmount = hero.IsMaxLevel ? 1 : (hero.Experience - levelRange.x) / (levelRange.y - levelRange.x);
        }

        public void AnimateExperianceGain(IPlayerHero hero, int gain, float animationTime = 0.6f)
        {
            var levelRange = HeroLevelConfig.GetLevelXPRange(hero.Level);
            if (HeroExperinece != null)
            {
                // The gain is only added to what is displayed; the hero's experience value is not
                // changed here.
                HeroExperinece.text = hero.IsMaxLevel ? hero.Experience.ToString() : $"{hero.Experience - levelRange.x + gain}/{levelRange.y - levelRange.x:F0}";
            }
            // The gain is not capped at the range end. The computed ratio can exceed 1, and Image
            // fill amounts are clamped to 0..1.
            var fillAmount = hero.IsMaxLevel ? 1 : (float)(hero.Experience - levelRange.x + gain) / (levelRange.y - levelRange.x);
            // Tweens from the current fill to the new ratio over animationTime, which is 0.6s by
            // default.
            ExperianceFill.DOFillAmount(fillAmount, animationTime);
        }
    }
}

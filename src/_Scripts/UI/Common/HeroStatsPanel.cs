/*
 * Writes a hero's five core stats as "current / max" text with matching fill bars, plus max mana,
 * morale, critical chance and attack and defense bonuses.
 */
using _Scripts.Players;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.UI.Common
{
    public class HeroStatsPanel : MonoBehaviour
    {
        public TextMeshProUGUI AttackText;
        public Image AttackFill;
        public TextMeshProUGUI DefenseText;
        public Image DefenseFill;
        public TextMeshProUGUI LuckText;
        public Image LuckFill;
        public TextMeshProUGUI LeadershipText;
        public Image LeadershipFill;
        public TextMeshProUGUI MagicText;
        public Image MagicFill;
        /// <summary>
        /// MaxManaTExt, MoraleLabel, CriticalHitLabel and the two bonus texts also serve as tooltip
        /// anchors in HeroLevelUpStatsPanel.
        /// </summary>
        public TextMeshProUGUI MaxManaTExt;
        public TextMeshProUGUI MoraleLabel;
        public TextMeshProUGUI MoraleText;
        public TextMeshProUGUI CriticalHitLabel;
        public TextMeshProUGUI CriticalHitText;
        public TextMeshProUGUI AttackBonusText;
        public TextMeshProUGUI DefenseBonusText;
        
        public void SetStats(IPlayerHero hero)
        {
            this.AttackText.text = $"{hero.Hero.Stats.Attack} / {hero.Hero.MaxsStats.Attack}"; 
            // The float casts make this a fractional division; for example, 6 of 10 gives a fill
            // of 0.6.
            this.AttackFill.fillAmount = (float)hero.Hero.Stats.Attack / (float) hero.Hero.MaxsStats.Attack;

            this.DefenseText.text = $"{hero.Hero.Stats.Defense} / {hero.Hero.MaxsStats.Defense}";
            this.DefenseFill.fillAmount = (float)hero.Hero.Stats.Defense / (float)hero.Hero.MaxsStats.Defense;
            
            this.LuckText.text = $"{hero.Hero.Stats.Luck} / {hero.Hero.MaxsStats.Luck}"; 
            this.LuckFill.fillAmount = (float)hero.Hero.Stats.Luck / (float)hero.Hero.MaxsStats.Luck;
            
            this.LeadershipText.text = $"{hero.Hero.Stats.Leadership} / {hero.Hero.MaxsStats.Leadership}"; 
            this.LeadershipFill.fillAmount = (float)hero.Hero.Stats.Leadership / (float)hero.Hero.MaxsStats.Leadership;
            
            this.MagicText.text = $"{hero.Hero.Stats.Magic} / {hero.Hero.MaxsStats.Magic}";
            this.MagicFill.fillAmount = (float)hero.Hero.Stats.Magic / (float)hero.Hero.MaxsStats.Magic;

            MaxManaTExt.text = hero.MaxMana.ToString();
            // The sign picks the label, and the absolute value is shown as a one-decimal
            // percentage. For example, -0.125 shows "Negative Morale" with 12.5%, and P formatting
            // multiplies by 100.
            MoraleLabel.text = hero.Morale >= 0f ? "Positive Morale" : "Negative Morale";
            MoraleText.text = $"{Mathf.Abs(hero.Morale):P1}";
            // Works the same way as morale: a negative chance is labelled a critical miss and its
            // magnitude is shown.
            CriticalHitLabel.text = hero.CriticatlChance >= 0f ? "Critical Hit" : "Critical Miss";
            CriticalHitText.text = $"{Mathf.Abs(hero.CriticatlChance):P1}";

            AttackBonusText.text = hero.AttackBonus.ToString();
            DefenseBonusText.text = hero.DefenseBonus.ToString();
        }
    }
}

/*
 * Extends the hero stats panel with a max-level label, stat-addition controls and stat info
 * tooltips. Start subscribes to the modification panel's OnStatAdd and re-raises it as this
 * panel's own OnStatAdd with the same stat number. The tooltip service is supplied by Zenject
 * injection.
 */
using _Scripts.Players;
using System;
using TMPro;
using UnityEngine;
using Zenject;
using Nordedor.Framework.Core.Localization;

namespace _Scripts.UI.Common
{
    public class HeroLevelUpStatsPanel : HeroStatsPanel
    {
        public StatModificationPanel StatModificationPanel;

        public TextMeshProUGUI MaxLevel;

        public TextResource InfoStatDescriptions;

        [Inject]
        ITooltipService tooltip;

        public event EventHandler<int> OnStatAdd;

        void Start()
        {
            this.StatModificationPanel.OnStatAdd += AddStat;
        }

        public void SetStats(IPlayerHero hero, bool additionAvailable)
        {
            // Base stats are filled first. Then the max level and whether points can be added are
            // applied.
            SetStats(hero);
            this.MaxLevel.text = hero.Hero.MaxLevel.ToString();
            this.StatModificationPanel.SetStatAdittion(hero, additionAvailable);
        }

        private void AddStat(object sender, int statNumber)
        {
            OnStatAdd?.Invoke(this, statNumber);
        }

        /// <summary>
        /// Stat numbers 1–5 select the attack, defense, luck, leadership and magic text keys. Each
        /// tooltip anchors to a base-class label: luck to the critical-hit label, leadership to the
        /// morale label, magic to the max-mana text. Any other number shows nothing.
        /// </summary>
        public void InfoClick(int stat)
        {
            switch (stat)
            {
                case 1:
                    tooltip.Show(InfoStatDescriptions.GetByKey("attack"), AttackBonusText.transform, false);
                    break;
                case 2:
                    tooltip.Show(InfoStatDescriptions.GetByKey("defense"), DefenseBonusText.transform, false);
                    break;
                case 3:
                    tooltip.Show(InfoStatDescriptions.GetByKey("luck"), CriticalHitLabel.transform, false);
                    break;
                case 4:
                    tooltip.Show(InfoStatDescriptions.GetByKey("leadership"), MoraleLabel.transform, false);
                    break;
                case 5:
                    tooltip.Show(InfoStatDescriptions.GetByKey("magic"), MaxManaTExt.transform, false);
                    break;
            }
        }

    }
}

/*
 * Shows a unit template's name, sprite and type icon, plus its stats, with null passed as the
 * stats panel's second argument.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using _Scripts.UI.Common;
using _Scripts.Units;
using _Scripts.Game.Units;

namespace _Scripts.UI.CombatScreen
{
    public class UnitDetailsPanel : MonoBehaviour
    {
        public TextMeshProUGUI NameText;
        public Image IconImage;
        public Image TypeIcon;
        public UnitStatsPanel StatsPanel;

        /// <summary>
        /// Every referenced field must be assigned, since none is null-checked here.
        /// </summary>
        public void SetUnitDetails(IUnitTemplate template, UnitStats stats)
        {
            NameText.text = template.Name;
            IconImage.sprite = template.UnitSkin.UnitSprite;
            TypeIcon.sprite = template.UnitType.Icon;
            StatsPanel.SetStats(stats, null);
        }
    }
}

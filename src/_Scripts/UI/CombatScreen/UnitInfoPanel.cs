/*
 * Shows the selected combat unit. SetUnit stores the unit, and RefreshStats rebuilds every field
 * from it: health, stack, level, player colors, active buffs and abilities. Start must run first,
 * because it initialises the stat-colored objects that buff coloring restores and recolors. It
 * also subscribes to the BuffIcon click event that OnBuffClick re-raises. Show and Hide animate
 * the panel, and the visible flag keeps Hide from animating twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.ScriptableAssets;
using Nordedor.Framework.UnityComponents.Extensions;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using _Scripts.Cards;
using _Scripts.UI.Common;
using _Scripts.Units;
using _Scripts.Utils;
using External_Assets.TBS_Framework.Scripts.Core;

namespace _Scripts.UI.CombatScreen
{
    public class UnitInfoPanel : MonoBehaviour
    {
        public UnitDetailsPanel UnitDetails;
        public TextMeshProUGUI HealthText,StackText, LevelText;
        public AbilitiesPanel Abilities;
        public Image HealthFill;
        public IdBasedColor PlayerColors;
        public Image[] PlayerColored;
        public BuffIconPanel BuffIconPanel;
        [BetterList("{0}", "Stat")]
        public List<StatColoredObject> StatColorings;
        
        public event EventHandler<IUnitBuff> OnBuffClick;
        
        private IUnit unit;
        private bool visible = false;
        private Color BaseHealthColor;
        private IUnitBuff buffShowing;

        
        
        void Start()
        {
            // OnBuffIconClick is reached through the BuffIcon type rather than a field, so clicks
            // from any buff icon are relayed; OnDestroy removes the handler.
            BuffIcon.OnBuffIconClick += BuffClick;
            foreach (var o in StatColorings.SelectMany(x => x.Objects))
            {
                o.Init();
            }
        }

        void OnDestroy()
        {
            BuffIcon.OnBuffIconClick -= BuffClick;
        }

        public void SetUnit(IUnit unit)
        {
            this.unit = unit;
            RefreshStats();
        }

        /// <summary>
        /// Needs SetUnit first, because unit is read without a null check.
        /// </summary>
        public void RefreshStats()
        {
            UnitDetails.SetUnitDetails(unit.Template, unit.UnitStats);
            UnitDetails.IconImage.sprite = unit.Icon;
            StackText.text = unit.UnitStackCount.ToString();
            HealthText.text = $"{unit.CurrentHealth}/{unit.MaxHealth}";
            // For example, damage (2, 5) with a stack of 10 shows "2 - 5, max(50)", where the max
            // is the top damage times the stack.
            UnitDetails.StatsPanel.DamageText.text = $"{unit.UnitStats.Damage.x} - {unit.UnitStats.Damage.y}, "
                                                     + $"<color=green>max({unit.UnitStats.Damage.y * unit.UnitStackCount})"
                                                     + $"</color>";
            // Both values are cast to float so the fill is fractional: 30 of 120 health gives
            // 0.25.
            HealthFill.fillAmount = (float) unit.CurrentHealth / (float) unit.MaxHealth;
            // Only a card unit shows its level.
            LevelText.text = unit is HeroesCardUnit card ? card.LevelText.text : "";
            BaseHealthColor = PlayerColors.GetColor(unit.PlayerNumber);
            ColorPlayerComponents();
            ShowBuffs();
            ShowAbilities();
        }

        void ShowAbilities()
        {
            // Templates that aren't UnitTemplateCard leave the abilities panel as it was.
            var abilityTemplate = (unit.Template as UnitTemplateCard);
            if (abilityTemplate != null)
            {
               var abilities = abilityTemplate.GetAbilities(unit.UnitLevel, false);
               if (abilities.Any())
               {
                   Abilities.Create(abilities);
               }
               else
               {
                   Abilities.Clear();
               }
            }
        }

        void ColorPlayerComponents()
        {
            foreach (var coredComponent in PlayerColored)
            {
                if (coredComponent != null)
                {
                    coredComponent.color = PlayerColors.GetColor(unit.PlayerNumber);
                }
            }
        }

        void ShowBuffs()
        {
            // Colors are restored first, so stats whose buff has expired lose their buff color.
            ClearBuffColors();
            // Only buffs with Duration above zero count, and with none the icon panel is cleared.
            if (unit.Buffs.Any(x => x.Duration > 0))
            {
                BuffIconPanel.Create(unit.Buffs.Where(x => x.Duration > 0).ToList());
                foreach (var buff in unit.Buffs.Where(x => x.Duration > 0))
                {
                    // Each buff colors the first coloring entry for its stat, so a later buff on
                    // the same stat overwrites the earlier color.
                    StatColorings.FirstOrDefault(x => x.Stat == buff.ModifiiedStat)?.Objects.ForEach(x =>
                    {
                        x.SetColor(buff.BuffColor);
                    });
                }
            }
            else
            {
                BuffIconPanel.Clear();
            }
        }

        void ClearBuffColors()
        {
            foreach (var o in StatColorings.SelectMany(x => x.Objects))
            {
                o.RestoreColor();
            }
        }

        void BuffClick(object sender, IUnitBuff buff)
        {
            OnBuffClick?.Invoke(sender, buff);
        }

        public void Show()
        {
            transform.DOAnimateShow(animationTime: 0.4f);
            visible = true;
        }

        public void Hide()
        {
            // Hide animates only after a Show, while Show animates every time it is called.
            if (visible)
            {
                transform.DOAnimateHide(animationTime: 0.2f);
                visible = false;
            }
        }
    }
}

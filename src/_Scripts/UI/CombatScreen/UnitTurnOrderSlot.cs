/*
 * Draws one unit in the turn order. Refresh copies the icon, stack, level and player colors from
 * the assigned Unit. SetAsActive and SetAsInactive tween the background to mark the acting unit,
 * and OnClick passes the slot to OnSlotClicked.
 */
using System;
using DG.Tweening;
using TMPro;
using Nordedor.Framework.ScriptableAssets;
using UnityEngine;
using UnityEngine.UI;
using _Scripts.Cards;
using External_Assets.TBS_Framework.Scripts.Core;

namespace _Scripts.UI.CombatScreen
{
    public class UnitTurnOrderSlot : MonoBehaviour
    {
        public Image Background;
        public Image HealthBar;
        public Image Icon;
        public Image UnitType;
        public TextMeshProUGUI Label;
        public TextMeshProUGUI Level;
        public IUnit Unit;
        public IdBasedColor PlayerColors;
        private Tween _active;

        /// <summary>
        /// Starts as a no-op so OnClick can call it with no listener attached.
        /// </summary>
        public Action<UnitTurnOrderSlot> OnSlotClicked = a => { };

        public void Refresh()
        {
            Icon.sprite = Unit.Icon;
            Label.text = Unit.UnitStackCount.ToString();
            // Only a card unit shows its level.
            Level.text = Unit is HeroesCardUnit card ? card.LevelText.text : "";
            Background.color = PlayerColors.GetColor(Unit.PlayerNumber);
            HealthBar.color = PlayerColors.GetColor(Unit.PlayerNumber);
            // Player 0 keeps the icon as it is, while every other player's icon is mirrored by an
            // X scale of -1.
            Icon.transform.localScale = new Vector3(Unit.PlayerNumber == 0 ? 1 : -1, 1);
            if (UnitType != null)
            {
                UnitType.sprite = Unit.UnitType.Icon;
            }
        }

        public void SetAsActive()
        {
            if (Background != null)
            {
                // The tween is kept so SetAsInactive can stop it, and Y grows more than X, 1.35
                // against 1.15.
                _active = Background.transform.DOScale(new Vector3(1.15f, 1.35f, 1.15f), 0.8f);
            }
        }

        public void SetAsInactive()
        {
            // Kill(false) stops the grow tween where it is, without jumping to its end, before the
            // background shrinks back to 1 over 0.4 seconds.
            _active.Kill(false);
            if (Background != null)
            {
                Background.transform.DOScale(new Vector3(1f, 1f, 1f), 0.4f);
            }
        }

        public void OnClick()
        {
            OnSlotClicked(this);
        }
    }
}

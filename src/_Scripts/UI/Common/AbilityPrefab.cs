/*
 * Shows one ability tile: SetAbility fills the icon, name and optional description, SetLocked
 * switches between the normal and the locked look, and Click reports the tile through OnClick.
 */
using System;
using Nordedor.Framework.Components.DORDELIX;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using _Scripts.Cards;
using _Scripts.Factories;

namespace _Scripts.UI.Common
{
    public class AbilityPrefab : MonoBehaviour
    {
        public DynamicMaterial PanelDM;
        public Image Icon;
        public DynamicMaterial IconDM;
        public Image Overlay;
        public TextMeshProUGUI Name;
        public TextMeshProUGUI Description;
        public TextMeshProUGUI UnlockText;

        public Sprite DefaultAttackSprite, DefaulDefenseSprite;
        public Ability Ability;

        public event EventHandler<AbilityPrefab> OnClick;

        public void SetAbility(Ability ability, bool locked = false, int unlockLevel = 0)
        {
            Ability = ability;
            // An ability with no icon falls back to the defense sprite for the Defense type and to
            // the attack sprite for any other type.
            Icon.sprite = ability.Icon == null ? GetDefaultIcon(ability) : ability.Icon;
            Name.text = ability.Name;
            if (Description != null)
            {
                Description.text = ability.Description;
            }

            SetLocked(locked);
            // Unlock text is written only when locked; an unlocked call leaves whatever text was
            // there before.
            if(locked)
                this.UnlockText.text = string.Format("Unlock on level {0}", unlockLevel);
        }

        public void SetLocked(bool locked)
        {
            if (Description != null)
                Description.gameObject.SetActive(!locked);
            Overlay.gameObject.SetActive(locked);

            // Greying and darkening happen only when both materials are assigned; the overlay and
            // the description toggle either way.
            if (IconDM != null && PanelDM != null)
            {
                IconDM.SetGrey(locked ? 1 : 0);
                PanelDM.SetGrey(locked ? 1 : 0);
                PanelDM.SetBrightnessMultiply(locked ? -0.1f : 0, true);
            }
        }

        private Sprite GetDefaultIcon(Ability ability)
        {
            if (ability.Type == AbilityType.Defense)
                return DefaulDefenseSprite;

            return DefaultAttackSprite;
        }

        public void Click()
        {
            // The tile is both sender and argument, so handlers can read its Ability field.
            OnClick?.Invoke(this, this);
        }
    }
}

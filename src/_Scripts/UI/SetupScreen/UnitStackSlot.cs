/*
 * Shows one unit stack with an icon, a name, a count input and an optional type icon, and writes
 * edited counts back into the stack. DeleteClick raises OnDelete with the slot so that the owner
 * can remove it.
 */
using System;
using Nordedor.Framework.Core.Attributes;
using _Scripts.Heroes;
using _Scripts.Spells;
using _Scripts.UnitFactions;
using _Scripts.Units;
using _Scripts.UnitUpgrades;
using Opencoding.CommandHandlerSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.UI.SetupScreen
{
    public class UnitStackSlot : MonoBehaviour
    {
        public Image Icon;
        public Image UnitType;
        public TextMeshProUGUI Label;
        public TMP_InputField Input;
        public UnitStack unit;

        /// <summary>
        /// The event starts with an empty handler, so DeleteClick works with no subscriber.
        /// </summary>
        public event Action<UnitStackSlot> OnDelete = a => { };
        public void SetStackValue(string value)
        {
            int number;
            // Text that isn't an integer leaves the count unchanged: "12" sets 12, while "abc"
            // does nothing.
            if (int.TryParse(value, out number))
            {
                unit.Count = number;
            }
        }

        public void SetUnit(UnitStack stack)
        {
            unit = stack;
            Icon.sprite = stack.UnitTemplate.Skin.UnitSprite;
            Label.text = stack.UnitTemplate.name;
            Input.text = stack.Count.ToString();
            if (UnitType != null)
            {
                UnitType.sprite = stack.UnitTemplate.Type.Icon;
            }
        }

        public UnitStackSlot Create(Transform parent)
        {
            return Instantiate(this, parent);
        }


        public void DeleteClick()
        {
            OnDelete(this);
        }
    }
}

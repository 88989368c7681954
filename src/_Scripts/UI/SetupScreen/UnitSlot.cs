/*
 * Shows one unit template as an icon and an optional name. SetUnit returns the slot for chaining,
 * and Create clones this slot's object under a parent, so a scene instance can serve as a prefab.
 */
using Nordedor.Framework.Core.Attributes;
using _Scripts.Heroes;
using _Scripts.Spells;
using _Scripts.UnitFactions;
using _Scripts.Units;
using _Scripts.UnitUpgrades;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.UI.SetupScreen
{
    public class UnitSlot : MonoBehaviour
    {
        public Image Icon;
        public TextMeshProUGUI UnitName;
        public IUnitTemplate Unit;
        public UnitSlot SetUnit(IUnitTemplate unit)
        {
            Unit = unit;
            Icon.sprite = unit.UnitSkin.UnitSprite;
            if (UnitName != null)
                UnitName.text = unit.Name;

            return this;
        }

        public UnitSlot Create(Transform parent)
        {
            return Instantiate(this, parent);
        }
    }
}

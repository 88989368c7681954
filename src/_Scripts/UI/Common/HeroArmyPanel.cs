/*
 * Shows a hero's unit stacks followed by empty placeholders up to the maximum army size, locking
 * the placeholders beyond what the hero can field. Slot remove and unit clicks go out through two
 * delegate fields, and Clear removes the placeholders along with the base items.
 */
using System.Collections.Generic;
using Nordedor.Framework.Components.Panels;
using _Scripts.Cards;
using _Scripts.Units;

namespace _Scripts.UI.Common
{
    public class HeroArmyPanel : GenericItemPanel<UnitStack, HeroArmyUnitSlot>
    {
        public EmptyArmySlot EmptySlotPrefab;

        private List<EmptyArmySlot> EmptySlots = new List<EmptyArmySlot>();

        public System.EventHandler<UnitStack> OnRemoveClick;
        public System.EventHandler<UnitStack> OnUnitClick;

        public void Init(List<UnitStack> units, int heroArmySize, int maxArmySize)
        {
            Create(units);

            // Placeholder indices are 1-based and continue after the units: with 3 units, hero
            // size 5 and max 7, slots 4 to 7 are made and 6 and 7 are locked. No placeholders are
            // made once the units reach the maximum.
            for (int i = units.Count + 1; i <= maxArmySize; i++)
            {
                var emptyslot = UnityEngine.Object.Instantiate(this.EmptySlotPrefab, this.PanelContent);
                emptyslot.Index = i;
                if (emptyslot.Index > heroArmySize)
                    emptyslot.Locked();
                EmptySlots.Add(emptyslot);
            }
        }

        public override void SetupPrefab(UnitStack instance, HeroArmyUnitSlot prefab)
        {
            prefab.SetUnit(instance);
            prefab.OnRemoveClick += this.RemoveClicked;
            prefab.OnUnitClick += this.UnitClicked;
        }

        private void RemoveClicked(object sender, UnitStack unit)
        {
            OnRemoveClick?.Invoke(sender, unit);
        }

        public override void Clear()
        {
            base.Clear();
            this.EmptySlots.ForEach(x => { UnityEngine.Object.Destroy(x.gameObject); });
            EmptySlots.Clear();
        }

        private void UnitClicked(object sender, UnitStack unit)
        {
            OnUnitClick?.Invoke(sender, unit);
        }
    }
}

/*
 * Lists a hero's spells as slots built by the generic base panel, then pads the list with empty
 * slots up to maxArmySize. Padding slots beyond heroArmySize are locked. Each spell slot's remove
 * and click events are forwarded through this panel's delegate fields, and Clear destroys the
 * padding together with the base slots.
 */
using _Scripts.Cards.Spells;
using System;
using System.Collections.Generic;
using _Scripts.UI.CombatScreen;
using Nordedor.Framework.Components.Panels;
using UnityEngine;

namespace _Scripts.UI.Common
{
    public class HeroSpellsPanel : GenericItemPanel<DynamicHeroSpell, HeroSpellSlot>
    {
        public EmptyArmySlot EmptySlotPrefab;

        private List<EmptyArmySlot> EmptySlots = new List<EmptyArmySlot>();

        public EventHandler<DynamicHeroSpell> OnRemoveClick;

        public EventHandler<DynamicHeroSpell> OnSpellClick;

        public void Init(List<DynamicHeroSpell> units, int heroArmySize, int maxArmySize)
        {
            Create(units);

            // Padding is numbered from units.Count + 1. With 2 spells, heroArmySize 3 and
            // maxArmySize 5, slots 3, 4 and 5 are created and 4 and 5 are locked. With as many
            // spells as the maximum, none are added.
            for (int i = units.Count + 1; i <= maxArmySize; i++)
            {
                var slot = Instantiate(this.EmptySlotPrefab, this.PanelContent);
                slot.Index = i;
                if (slot.Index > heroArmySize)
                {
                    slot.Locked();
                }
                EmptySlots.Add(slot);
            }
        }

        public override void SetupPrefab(DynamicHeroSpell instance, HeroSpellSlot prefab)
        {
            prefab.SetSpell(instance);
            // The panel's handlers are subscribed to each slot set up here, so slot clicks reach
            // OnRemoveClick and OnSpellClick.
            prefab.OnRemoveClick += RemoveClicked;
            prefab.OnSpellClick += SpellClicked;
        }

        private void RemoveClicked(object sender, DynamicHeroSpell unit)
        {
            OnRemoveClick?.Invoke(sender, unit);
        }
        
        private void SpellClicked(object sender, DynamicHeroSpell unit)
        {
            OnSpellClick?.Invoke(sender, unit);
        }

        public override void Clear()
        {
            base.Clear();

            // Padding is destroyed and the list emptied, so a later Init does not stack new empty
            // slots on old ones.
            EmptySlots.ForEach(x => { Destroy(x.gameObject);});
            EmptySlots.Clear();
        }

    }
}

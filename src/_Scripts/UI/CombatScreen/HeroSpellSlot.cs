/*
 * A spell slot with a remove button, which raises OnRemoveClick with the slot and its current
 * Spell.
 */
using System;
using _Scripts.Cards.Spells;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.UI.CombatScreen
{
    public class HeroSpellSlot : HeroSpellPrefab
    {
        public event EventHandler<DynamicHeroSpell> OnRemoveClick; 
        public void RemoveClick()
        {
            OnRemoveClick?.Invoke(this, Spell);
        }
    }
}

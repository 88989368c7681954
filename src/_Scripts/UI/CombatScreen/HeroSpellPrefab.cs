/*
 * Displays one spell card with its icon, type, name, rarity color and mana cost at the spell's
 * level, and raises click and info events carrying the spell.
 */
using System;
using _Scripts.Cards.Spells;
using Nordedor.Framework.Core.Extensions;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace _Scripts.UI.CombatScreen
{
    public class HeroSpellPrefab : MonoBehaviour
    {
        public Image Background;
        public Image TypeIcon;
        public Image RarityColored;
        public TextMeshProUGUI Caption;
        public TextMeshProUGUI Cost;
        public Transform UnavailablePanel;
        public DynamicHeroSpell Spell;

        public void SetSpell(DynamicHeroSpell spell)
        {
            Spell = spell;
            Background.sprite = Spell.Spell.Icon;
            TypeIcon.sprite = spell.Spell.Card.TypeIcon;
            Caption.text = Spell.Spell.name;
            Cost.text = $"cost {Spell.Spell.Card.GetCardStats(spell.Stats.Level).ManaCost}";
            // The unavailable overlay is only hidden here; SetRemainingMana can show it but never
            // clears it.
            UnavailablePanel.gameObject.Deactivate();
            RarityColored.color = spell.Spell.Card.Rarity.Color;
        }
        public void SetRemainingMana(int mana)
        {
            // With a cost of 5 and 3 mana left, the overlay is shown.
            if (mana < Spell.Spell.Card.GetCardStats(Spell.Stats.Level).ManaCost)
            {
                UnavailablePanel.gameObject.Activate();
            }
        }
        
        
        
            public void OnClick()
            {
                // The sender is this prefab, which the book panel passes on unchanged.
                OnSpellClick?.Invoke(this, Spell);
            }

            public void InfoClick()
            {
                OnSpellInfoClick?.Invoke(this, Spell);
            }

            public event EventHandler<DynamicHeroSpell> OnSpellClick;
            public event EventHandler<DynamicHeroSpell> OnSpellInfoClick;
    }
}

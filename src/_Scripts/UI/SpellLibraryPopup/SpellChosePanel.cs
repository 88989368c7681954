/*
 * Shows one spell level of the library. Setup labels it, fills a spell book panel and relays that
 * panel's spell clicks through OnSpellClick. Refresh covers the panel with an unavailable overlay
 * when the level exceeds the magic stat. LibrarySpells is the record each panel is built from.
 */
using System;
using System.Collections.Generic;
using _Scripts.Cards.Spells;
using _Scripts.UI.CombatScreen;
using TMPro;
using Nordedor.Framework.Core.Extensions;
using UnityEngine;

namespace _Scripts.UI.SpellLibraryPopup
{
    [Serializable]
    public class LibrarySpells
    {
        public int Level;
        public List<DynamicHeroSpell> Spells;
    }
    
    public class SpellChosePanel : MonoBehaviour
    {
        public TextMeshProUGUI SpellLevel;
        public HeroSpellBookPanel SpellBookPanel;
        public GameObject UnavailablePanel;

        public event EventHandler<DynamicHeroSpell> OnSpellClick;

        private int spellLevel;

        public void Setup(List<DynamicHeroSpell> spells, int level)
        {
            SpellLevel.text = $"Spell Level {level}";
            SpellBookPanel.Create(spells);
            SpellBookPanel.OnSpellClick += SpellClicked;
            spellLevel = level;
        }

        void SpellClicked(object sender, DynamicHeroSpell spell)
        {
            OnSpellClick?.Invoke(sender, spell);
        }

        public void Refresh(int magiStat)
        {
            // Level 3 with a stat of 2 is unavailable; equal values such as 3 and 3 stay
            // available.
            if (spellLevel > magiStat)
            {
                UnavailablePanel.Activate();
                return;
            }
            UnavailablePanel.Deactivate();
        }


    }
}

/*
 * Lists library spell levels as SpellChosePanel items. Each item is set up from its LibrarySpells
 * entry and has its spell clicks forwarded through OnSpellClick. SetMagicStat passes the magic
 * stat to every item in _Instances so each can mark itself unavailable.
 */
using System;
using _Scripts.Cards.Spells;
using Nordedor.Framework.Components.Panels;
using UnityEngine;

namespace _Scripts.UI.SpellLibraryPopup
{
    public class SpellLibraryPanel : GenericItemPanel<LibrarySpells, SpellChosePanel>
    {
        public override void SetupPrefab(LibrarySpells instance, SpellChosePanel prefab)
        {
            prefab.Setup(instance.Spells, instance.Level);
            prefab.OnSpellClick += SpellClick;
        }

        void SpellClick(object sender, DynamicHeroSpell spell)
        {
            OnSpellClick?.Invoke(sender, spell);
        }

        public event EventHandler<DynamicHeroSpell> OnSpellClick;

        public void SetMagicStat(int statValue)
        {
            foreach (var spellChosePanel in _Instances)
            {
                spellChosePanel.Refresh(statValue);
            }
        }
    }
}

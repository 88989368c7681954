/*
 * Lists the hero's spells, shows remaining mana and marks spells the hero cannot pay for; clicks
 * on a spell or its info button are re-raised by the panel's own events with the clicked prefab as
 * sender. Init must run before GetSpell, which searches the instances Init creates.
 */
using System;
using System.Collections.Generic;
using _Scripts.Cards.Spells;
using _Scripts.Managers;
using DefaultNamespace;
using DG.Tweening;
using DTValidator.Internal;
using Nordedor.Framework.Components.Panels;
using Nordedor.Framework.Components.DORDELIX;
using Nordedor.Framework.UnityComponents.Extensions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

namespace _Scripts.UI.CombatScreen
{
    public class HeroSpellBookPanel : GenericItemPanel<DynamicHeroSpell, HeroSpellPrefab>
    {
        public TextMeshProUGUI Mana;
        /// <summary>
        /// Treats any positive Y scale as visible.
        /// </summary>
        public bool Visible => transform.localScale.y > 0;

        public void Init(List<DynamicHeroSpell> spells, int manaRemainig, int manaTotal, bool turnAlreadyCast)
        {
            Create(spells);
            if (Mana != null)
            {
                Mana.text = turnAlreadyCast ? "This turn already casted" : $"Mana: {manaRemainig}/{manaTotal}";
            }
            // A spell already cast this turn passes zero mana, so every spell with a positive cost
            // is marked unavailable.
            _Instances.ForEach(x=>x.SetRemainingMana(turnAlreadyCast ? 0 : manaRemainig));
        }

        public void Close()
        {
            transform.DOAnimateHide(0.3f, null);
        }

        public HeroSpellPrefab GetSpell(int id)
        {
            // Matches on the card id and returns null when no instance has it.
            return _Instances.FirstOrDefault(x=>x.Spell.Spell.Card.Id == id);
        }

        public override void SetupPrefab(DynamicHeroSpell instance, HeroSpellPrefab prefab)
        {
            prefab.SetSpell(instance);
            prefab.OnSpellClick += SpellClick;
            prefab.OnSpellInfoClick += SpellInfoClick;
        }

        private void SpellClick(object sender, DynamicHeroSpell spell)
        {
            OnSpellClick?.Invoke(sender, spell);
        }
        
        private void SpellInfoClick(object sender, DynamicHeroSpell spell)
        {
            OnSpellInfoClick?.Invoke(sender, spell);
        }
        
        public event EventHandler<DynamicHeroSpell> OnSpellClick;
        public event EventHandler<DynamicHeroSpell> OnSpellInfoClick;
    }
}

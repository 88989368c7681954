/*
 * Keeps a recycled list of hero spell cards, binding each card to a HeroSpellCardPrefab whose
 * click, select, use and info events the panel re-raises. It tracks through SlotIndex which list
 * cards are sitting in spellbook slots. It can also find a card with a given Id that is still
 * free, and pull slotted cards back into the list in list order.
 */
using System;
using _Scripts.Cards.Spells;
using Nordedor.Framework.Components.Panels;
using UnityEngine;
using System.Linq;
using _Scripts.Spells;
using Nordedor.Framework.Core.Extensions;

namespace _Scripts.UI.FightDetailPopup
{
    public class PlayerSpellLibraryPanel : GenericRecyclablePrefabPanel<HeroesSpellCard, HeroSpellCardPrefab>
    {
        public event EventHandler<HeroesSpellCard> OnCardClick;
        public event EventHandler<SelectableCardPrefab> OnSelectClick;
        public event EventHandler<HeroesSpellCard> OnUseClick;
        public event EventHandler<HeroesSpellCard> OnInfoClick;

        /// <summary>
        /// Handlers are attached only here; UpdatePrefab rebinds the spell without adding more.
        /// </summary>
        protected override void SetupPrefab(HeroesSpellCard instance, HeroSpellCardPrefab prefab)
        {
            prefab.SetSpellCard(instance);
            prefab.OnCardClick += CardClick;
            prefab.OnSelected += SelectClick;
            prefab.OnUseClick += UseClick;
            prefab.OnInfoClick += InfoClick;
        }

        void CardClick(object sender, HeroesSpellCard e)
        {
            OnCardClick?.Invoke(sender, e);
        }

        void SelectClick(object senred, SelectableCardPrefab card)
        {
            OnSelectClick?.Invoke(senred, card);
        }

        void UseClick(object senred, HeroesSpellCard card)
        {
            OnUseClick?.Invoke(senred, card);
        }

        void InfoClick(object senred, HeroesSpellCard card)
        {
            OnInfoClick?.Invoke(senred, card);
        }

        protected override void UpdatePrefab(HeroesSpellCard instance, HeroSpellCardPrefab prefab)
        {
            prefab.SetSpellCard(instance);
        }

        /// <summary>
        /// Returns the first card with this Id whose SlotIndex is -1, or null when every such card
        /// is slotted or none exists.
        /// </summary>
        public HeroSpellCardPrefab GetUnselectedCard(int id)
        {
            return _Instances.FirstOrDefault(x => x.Id == id && x.SlotIndex == -1);
        }

        /// <summary>
        /// Unlike the single-card overload, sibling order comes from each card's stored Index.
        /// </summary>
        public void RefreshFilled()
        {
            foreach (var instance in _Instances)
            {
                if (instance.SlotIndex != -1)
                {
                    instance.SlotIndex = -1;
                    instance.transform.SetParent(PanelContent);
                    instance.transform.SetSiblingIndex(instance.Index);
                }
            }
        }

        public void RefreshFilled(HeroSpellCardPrefab prefab)
        {
            // Looks the card up by Id and uses its position in _Instances as its sibling index.
            var p = _Instances.FirstOrDefault(x => x.Id == prefab.Id);
            if (p != null && p.SlotIndex != -1)
            {
                p.SlotIndex = -1;
                p.transform.SetParent(PanelContent);
                p.transform.SetSiblingIndex(_Instances.IndexOf(p));
            }
        }

        public void Refresh(HeroesSpellCard card)
        {
            // A card with no matching Id is ignored; unlike the hero panel, a match is not
            // reactivated.
            var c = _Instances.FirstOrDefault(x => x.Id == card.Id);
            if (c != null)
            {
                c.SetSpellCard(card);
            }
        }
    }
}

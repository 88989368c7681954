/*
 * Keeps a recycled list of hero cards, binding each hero to a HeroCardPrefab. It re-raises each
 * card's select, use and info events, so outside code subscribes to the panel only. It also takes
 * cards that were placed in slots back into the list. RefreshFilled returns every slotted card, or
 * one matched by Id, to the panel content, clears its SlotIndex and puts it back at its place in
 * the list.
 */
using System;
using System.Linq;
using _Scripts.Cards;
using Nordedor.Framework.Components.Panels;
using Nordedor.Framework.Core.Extensions;
using UnityEngine;

namespace _Scripts.UI.FightDetailPopup
{
    public class PlayerHeroesPanel : GenericRecyclablePrefabPanel<CardsPlayerHero, HeroCardPrefab>
    {
        public event EventHandler<CardsPlayerHero> OnCardClick;
        public event EventHandler<SelectableCardPrefab> OnSelectClick;
        public event EventHandler<CardsPlayerHero> OnUseClick;
        public event EventHandler<CardsPlayerHero> OnInfoClick;

        /// <summary>
        /// Handlers are attached only here; UpdatePrefab rebinds the hero and adds none.
        /// </summary>
        protected override void SetupPrefab(CardsPlayerHero instance, HeroCardPrefab prefab)
        {
            prefab.SetHeroCard(instance);
            prefab.OnCardClick += CardClick;
            prefab.OnSelected += SelectClick;
            prefab.OnUseClick += UseClick;
            prefab.OnInfoClick += InfoClick;
        }

        void CardClick(object sender, CardsPlayerHero e)
        {
            OnCardClick?.Invoke(sender, e);
        }

        void SelectClick(object senred, SelectableCardPrefab card)
        {
            OnSelectClick?.Invoke(senred, card);
        }

        void UseClick(object senred, CardsPlayerHero card)
        {
            OnUseClick?.Invoke(senred, card);
        }

        void InfoClick(object senred, CardsPlayerHero card)
        {
            OnInfoClick?.Invoke(senred, card);
        }

        protected override void UpdatePrefab(CardsPlayerHero instance, HeroCardPrefab prefab)
        {
            prefab.SetHeroCard(instance);
        }


        public void RefreshFilled()
        {
            // Restores list order by using each card's stored Index as its sibling position.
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

        public void RefreshFilled(HeroCardPrefab prefab)
        {
            // Matches by Id rather than by reference, and uses the card's position in _Instances
            // as its sibling index instead of Index.
            var p = _Instances.FirstOrDefault(x => x.Id == prefab.Id);
            if (p != null && p.SlotIndex != -1)
            {
                p.SlotIndex = -1;
                p.transform.SetParent(PanelContent);
                p.transform.SetSiblingIndex(_Instances.IndexOf(p));
            }
        }

        public void Refresh(CardsPlayerHero card)
        {
            // A card with no matching Id is ignored; a match is rebound and made active again.
            var c = _Instances.FirstOrDefault(x => x.Id == card.Id);
            if (c != null)
            {
                c.SetHeroCard(card);
                c.gameObject.Activate();
            }
        }
    }
}

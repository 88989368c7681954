/*
 * Lists a player's army cards in a recycling panel and re-raises each card's click, select, use
 * and info events with the card prefab as sender. New prefabs get their handlers and a saved
 * sibling Index in SetupPrefab, while reused prefabs only get fresh data and a new order in
 * UpdatePrefab. Cards moved out into slots carry a SlotIndex other than -1, and the RefreshFilled
 * overloads put them back under PanelContent and reset it to -1.
 */
using System;
using System.Linq;
using UnityEngine;
using Zenject;
using _Scripts.DTOs;
using _Scripts.Factories;
using _Scripts.Fights;
using _Scripts.Players;
using _Scripts.Units;
using _Scripts.Utils;
using Nordedor.Framework.Components.Panels;


namespace _Scripts.UI.FightDetailPopup
{
    public class UnitArmyCardPanel : GenericRecyclablePrefabPanel<ArmyStackCard, UnitArmyCardPrefab>
    {
        public event EventHandler<ArmyStackCard> OnUnitClick;
        public event EventHandler<SelectableCardPrefab> OnSelectClick;
        public event EventHandler<ArmyStackCard> OnUseClick;
        public event EventHandler<ArmyStackCard> OnInfoClick;

        [Inject]
        public PlayerDetails player;

        protected override void SetupPrefab(ArmyStackCard instance, UnitArmyCardPrefab prefab)
        {
            prefab.SetUnitCard(instance);
            prefab.OnCardClick += this.UnitClick;
            prefab.OnSelected += this.SelectClick;
            prefab.OnUseClick += this.UseClick;
            prefab.OnInfoClick += this.InfoClick;
            // Index keeps the card's first position so that RefreshFilled can put it back there
            // after it leaves a slot.
            prefab.Index = prefab.transform.GetSiblingIndex();

            SetupUnitHealing(prefab);
        }

        protected override void UpdatePrefab(ArmyStackCard instance, UnitArmyCardPrefab prefab)
        {
            // SetUnitCard drops any old healing timer, so it has to run before SetupUnitHealing or
            // the new timer would be cleared at once.
            prefab.SetUnitCard(instance);
            SetupUnitHealing(prefab);

            // Moves the prefab to the position its data holds in _Objects, then saves that
            // position as Index.
            prefab.transform.SetSiblingIndex(this._Objects.IndexOf(instance));
            prefab.Index = prefab.transform.GetSiblingIndex();
        }

        private void UseClick(object senred, ArmyStackCard card)
        {
            OnUseClick?.Invoke(senred, card);
        }

        private void InfoClick(object senred, ArmyStackCard card)
        {
            OnInfoClick?.Invoke(senred, card);
        }

        /// <summary>
        /// The card with this Id that is not placed in a slot, or null.
        /// </summary>
        public UnitArmyCardPrefab GetUnselectedCard(int id) => _Instances.FirstOrDefault(x => x.Id == id && x.SlotIndex == -1);

        public void Refresh(ArmyStackCard card)
        {
            UnitArmyCardPrefab selectedCard = _Instances.FirstOrDefault(x => x.Id == card.Id);
            if (selectedCard != null)
            {
                selectedCard.SetUnitCard(card);
            }
        }

        public void RefreshFilled()
        {
            foreach (var card in this._Instances)
            {
                if (card.SlotIndex != -1)
                {
                    card.SlotIndex = -1;
                    card.transform.SetParent(this.PanelContent);
                    card.transform.SetSiblingIndex(card.Index);
                }
            }
        }

        public void RefreshFilled(UnitArmyCardPrefab prefab)
        {
            UnitArmyCardPrefab selectedCard = _Instances.FirstOrDefault(x => x.Id == prefab.Id);
            if (selectedCard != null && selectedCard.SlotIndex != -1)
            {
                selectedCard.SlotIndex = -1;
                selectedCard.transform.SetParent(this.PanelContent);
                // Unlike the overload without parameters, this puts the card back at its place in
                // _Instances rather than at its saved Index.
                selectedCard.transform.SetSiblingIndex(this._Instances.IndexOf(selectedCard));
            }
        }

        private void UnitClick(object senred, ArmyStackCard card)
        {
            OnUnitClick?.Invoke(senred, card);
        }

        private void SelectClick(object senred, SelectableCardPrefab card)
        {
            OnSelectClick?.Invoke(senred, card);
        }
        
        private void SetupUnitHealing(UnitArmyCardPrefab card)
        {
            var healingTimer = player.GetUnitHealing(card.Card.Stack);
            // A card whose stack has no healing timer keeps none.
            if (healingTimer != null)
            {
                card.SetHealingTimer(healingTimer);
            }
        }
    }
}

/*
 * A panel that lists unit card prefabs for one tier or group. Initialise creates one prefab per
 * card under Parent, passes whether the card's stats count is above zero, and forwards the
 * prefab's click and info events. Refresh updates the prefabs that match by card id. Order then
 * re-sorts the prefabs and rewrites their sibling order, so the layout follows the sorted list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Scripts.Cards;
using TMPro;
using Nordedor.Framework.MetaCards;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.UI.Cards
{
    public class UnitTierCardsPanel : MonoBehaviour
    {
        public UnitCardPrefab CardPrefab;
        public Image Background;
        public Transform Parent;
        public TextMeshProUGUI Caption;
        public event EventHandler<UnitCardPrefab> OnUnitClick;
        public event EventHandler<IHeroesCard> OnUnitInfoClick;
        public int Id = 0;

        private List<UnitCardPrefab> cards = new List<UnitCardPrefab>();

        /// <summary>
        /// This overload takes Id and the caption from the rarity, and unlike the id overload it
        /// does not call Order.
        /// </summary>
        public void Initialise(List<IHeroesCard> cards, GameCardRarity rarity)
        {
            Id = rarity.Value;
            Caption.text = rarity.name;
            foreach (var card in cards)
            {
                var prefab = Instantiate(CardPrefab, Parent);
                prefab.SetUnitCard(card, card.CardStats.Count>0);
                prefab.OnUnitClick += UnitClick;
                prefab.OnUnitInfoClick += InfoClick;
                this.cards.Add(prefab);
            }
        }
        public void Initialise(List<IHeroesCard> cards, int id)
        {
            Id = id;
            foreach (var card in cards)
            {
                var prefab = Instantiate(CardPrefab, Parent);
                prefab.SetUnitCard(card, card.CardStats.Count > 0);
                prefab.OnUnitClick += UnitClick;
                prefab.OnUnitInfoClick += InfoClick;
                this.cards.Add(prefab);
            }
            Order();
        }
        public float GetHeight()
        {
            return Parent.GetComponent<RectTransform>().rect.height;
        }

        public void Refresh(List<IHeroesCard> cards)
        {
            foreach (var card in cards)
            {
                // A card with no matching prefab is skipped; Refresh never creates a new prefab.
                UnitCardPrefab prefab = this.cards.FirstOrDefault(x => x.CardId == card.Id);
                if (prefab != null)
                {
                    prefab.SetUnitCard(card, card.CardStats.Count > 0);
                }
            }
            Order();
        }

        /// <summary>
        /// Sorts by stats count, highest first, and then by rarity value, lowest first. For
        /// example, counts 3, 0, 3 with rarities 2, 1, 1 end up ordered (3,1), (3,2), (0,1).
        /// </summary>
        public void Order() //orders card through upgrade level or rarity
        {
            //sort
            cards = cards.OrderByDescending(x => x.Card.CardStats.Count).ThenBy(x => x.Card.Card.Rarity.Value).ToList();

            //organize
            for (int i = 0; i < cards.Count; i++)
            {
                cards[i].transform.SetSiblingIndex(i);
            }

            // This runs after the loop, so the background ends as the first sibling and is drawn
            // behind the siblings that follow it.
            Background.transform.SetAsFirstSibling();  
        }
        
        private void UnitClick(object sender, UnitCardPrefab card) => OnUnitClick?.Invoke(sender, card);
        private void InfoClick(object sender, IHeroesCard card) => OnUnitInfoClick?.Invoke(sender, card);
    }
}

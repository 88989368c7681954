/*
 * Builds a unit card list from one tier panel. Initialise instantiates the panel under Parent,
 * passes it a copy of the cards with 0, subscribes to its clicks and records it. Refresh later
 * finds the panel whose Id is 0 and passes it new cards. The two click events are re-raised
 * unchanged, and on enable the Parent height is set to the sum of the recorded panels' heights.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using Nordedor.Framework.Core.Extensions;
using UnityEngine;
using UnityEngine.UI;
using _Scripts.Cards;

namespace _Scripts.UI.Cards
{
    public class UnitCardsPanel : MonoBehaviour
    {
        public UnitTierCardsPanel CardsPrefab;
        public Transform Parent;
        public TextMeshProUGUI Caption;

        public event EventHandler<UnitCardPrefab> OnUnitClick;
        public event EventHandler<IHeroesCard> OnUnitInfoClick;
        private List<UnitTierCardsPanel> cards = new List<UnitTierCardsPanel>();

        /// <summary>
        /// Each call adds another panel, but Refresh only reaches the first one whose Id is 0.
        /// </summary>
        public void Initialise(List<IHeroesCard> cards)
        {
           var panel =  Instantiate(CardsPrefab, Parent);
            panel.Initialise(cards.ToList(), 0);
            panel.OnUnitClick += UnitClick;
            panel.OnUnitInfoClick += InfoClick;
            this.cards.Add(panel);
        }

        void OnEnable()
        {
            // For example, panels 300 and 450 tall give Parent a height of 750, and sizeDelta is
            // written only when it differs.
            this.Execute(()=>
            {
                var size = Parent.GetComponent<RectTransform>().sizeDelta;
                var sum =  cards.Sum(x=>x.GetHeight());
                if (size.y != sum)
                {
                    size.y = sum;
                    Parent.GetComponent<RectTransform>().sizeDelta = size;
                }
            }, 0.1f);
        }

        public void Refresh(List<IHeroesCard> cards)
        {
            // Before Initialise no panel exists, so Refresh does nothing.
            var panel = this.cards.FirstOrDefault(x => x.Id == 0);
            if (panel != null)
            {
                panel.Refresh(cards.ToList());
            }
        }

        private void UnitClick(object sender, UnitCardPrefab card)
        {
            OnUnitClick?.Invoke(sender, card);
        }

        void InfoClick(object sender, IHeroesCard card)
        {
            OnUnitInfoClick?.Invoke(sender, card);
        }
    }
}

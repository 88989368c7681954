/*
 * Displays a selectable hero card in the list, showing the hero's header and maximum mana. It
 * marks heroes that have stat points left to spend, and when such a hero is selected the info
 * button becomes a green "Level up" button. The card follows the bound hero's stat changes through
 * OnHeroStatsChange and forwards use and info clicks as events carrying the hero.
 */
using System;
using _Scripts.Cards;
using _Scripts.Players;
using _Scripts.UI.Common;
using TMPro;
using Nordedor.Framework.Components.Panels;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.UI.FightDetailPopup
{
    public class HeroCardPrefab : SelectableCardPrefab, IIdentificable, IRaycaster
    {
        public event EventHandler<CardsPlayerHero> OnCardClick;
        public event EventHandler<CardsPlayerHero> OnUseClick;
        public event EventHandler<CardsPlayerHero> OnInfoClick;
        public TextMeshProUGUI Mana;
        public HeroHeader HeroHeader;
        public GameObject UpgradeGraphic;
        public int Id { get; set; }

        public CardsPlayerHero Card => card;

        Image background;
        CardsPlayerHero card;

        /// <summary>
        /// Starting colour of the info button, cached in Start so Select can restore it after
        /// showing green.
        /// </summary>
        Color InfoButtonColor;

        private void Start()
        {
            InfoButtonColor = InfoButton.targetGraphic.color;
        }

        public void SetHeroCard(CardsPlayerHero card)
        {
            // Unhooks the previously bound hero first. A recycled card then stops reacting to a
            // hero it no longer shows, and it is never subscribed twice.
            if(this.card != null)
                this.card.OnHeroStatsChange -= HeroStatChamge;
            this.card = card;
            HeroHeader.SetHero(card, 0);
            this.Mana.text = card.MaxMana.ToString();
            RefreshUprageGraphic();
            Deselect();
            this.card.OnHeroStatsChange += HeroStatChamge;
        }

        private void HeroStatChamge(object sender, PlayerHeroChange e)
        {
            RefreshUprageGraphic();
        }

        public void RefreshUprageGraphic()
        {
            // The badge is visible while any stat points remain: StatsToDistribute 2 shows it, 0
            // hides it.
            UpgradeGraphic.SetActive(card.StatsToDistribute > 0);
        }

        public override void Select()
        {
            base.Select();
            // The label is chosen on every Select call, after the base class has run, so it
            // reflects the hero's points at that moment.
            if (card.StatsToDistribute > 0)
            {
                InfoButtonLabel.text = "Level up";
                InfoButton.targetGraphic.color = Color.green;
            }
            else
            {
                InfoButtonLabel.text = "Info";
                InfoButton.targetGraphic.color = InfoButtonColor;
            }
        }

        public override void UseClick()
        {
            OnUseClick?.Invoke(this, card);
        }

        public override void InfoClick()
        {
            base.InfoClick();
            OnInfoClick?.Invoke(this, card);
        }

        /// <summary>
        /// Acts only when a background Image is set; otherwise the call has no effect.
        /// </summary>
        public void Raycast(bool turnOn)
        {
            if (background != null)
                background.raycastTarget = turnOn;
        }
    }
}

/*
 * Fills a shop tile for one card offer. SetOffer stores the offer and writes price, icon and
 * count. BuyClick hands the stored offer to OnBuyClick subscribers, and OnCardClick opens a
 * CardInfoPopup through the injected screen manager. SetOffer has to run before either click
 * handler, because both read the stored offer.
 */
using System;
using _Scripts.Cards;
using _Scripts.Cards.Spells;
using _Scripts.Game;
using _Scripts.Screens.Popups;
using _Scripts.Shop;
using _Scripts.UI.Cards;
using TMPro;
using Nordedor.Framework.ScreenManager;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace _Scripts.UI.Shop
{
	public class CardOfferDetail : OfferDetail
	{
		public UnitCardsHeader    CardIcon;
		public TextMeshProUGUI    CardCountText;
		public HeroesCardUnitService CardService;
		public HeroesSpellCardService SpellService;
		
		public EventHandler<ShopCardOffer> OnBuyClick;
		
		private ShopCardOffer offer;
		
		[Inject]
		private IScreenManager screenManager;
		
		public void SetOffer(ShopCardOffer offer)
		{
			this.offer = offer;
			// Uses the card name as the caption; SetPrice also rebinds the buy button to BuyClick.
			SetPrice(offer.Cost, offer.Card.Card.Name);
			CardIcon.SetCard(offer.Card.Card  , null);
			CardCountText.text = offer.Count.ToString();
			
			// This overwrites the cost text that SetPrice just wrote.
			if (offer.Purchased)
			{
				CostText.text = "Purchased";
			}
		}

		public override void BuyClick()
		{
			OnBuyClick?.Invoke(this , offer);
		}

		public void OnCardClick()
		{
			// Unit cards pass their unit template and spell cards their spell data; a card that is
			// neither opens no popup.
			var unit = offer.Card as HeroesUnitCard;
			if (unit != null)
			{
				screenManager.ShowScreen<CardInfoPopup>().WithParams(CardService.GetUnitTemplate(unit.Id), unit);
			}
			
			var spell = offer.Card as HeroesSpellCard;
			if (spell != null)
			{
				screenManager.ShowScreen<CardInfoPopup>().WithParams(spell.card, SpellService.GetHeroSpell(offer.Card.Id).Spell);
			}
		}
	}
}

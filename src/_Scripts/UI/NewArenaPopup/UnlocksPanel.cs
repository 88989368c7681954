/*
 * Fills a panel with card entries, choosing a spell, hero or default prefab by card type and
 * passing each card's name, icon and colour to the instance.
 */
using _Scripts.Cards;
using _Scripts.Events;
using _Scripts.UI.Statistics;
using Nordedor.Framework.Components.Panels;
using UnityEngine;

namespace _Scripts.UI.NewArenaPopup
{
	public class UnlocksPanel : GenericItemPanel<Card, UsedCardPrefab>
	{
		public UsedCardPrefab SpellPrefab;
		public UsedCardPrefab HeroPrefab;
		protected override UsedCardPrefab Instantiete(Card setupObject)
		{
			if (setupObject.Type == CardType.Spell)
			{
				return Instantiate(SpellPrefab, PanelContent);
			}
			else if(setupObject.Type == CardType.Hero)
			{
				return Instantiate(HeroPrefab, PanelContent);
			}
			else
			{
				// Unit cards and any other card type use the base Prefab.
				return Instantiate(Prefab, PanelContent);
			}
		}

		public override void SetupPrefab(Card instance, UsedCardPrefab prefab)
		{
			prefab.SetCard(instance.Name, instance.Icon, instance.Color);
		}
	}
}

/*
 * Fills three statistics tiles from tracked game stats. For heroes, spells and units it takes the
 * entry with the highest count and shows its name and icon. A tile is left unchanged when its list
 * is empty or its entry matches no player hero or card.
 */
using System.Linq;
using _Scripts.Cards;
using _Scripts.Cards.Spells;
using _Scripts.Game.Progress;
using _Scripts.Players;
using _Scripts.Utils;
using UnityEngine;

namespace _Scripts.UI.Statistics
{
	public class MostUsedPanel : MonoBehaviour 
	{
		public UsedCardPrefab MostUsedUnit;
		public UsedCardPrefab MostCastSpell;
		public UsedCardPrefab MostUsedHero;

		public HeroesSpellCardService Spells;
		public HeroesCardUnitService Units;
		
		public void Init(GameEventsTracker tracker , PlayerDetails player)
		{
			// OrderByDescending is stable, so on a tie the entry that comes first in the list
			// wins.
			var favouriteHero = tracker.Stats.HerosUsed.OrderByDescending(x => x.Count).FirstOrDefault();

			if (favouriteHero != null)
			{
				var hero = player.PlayerHeroes.FirstOrDefault(x => x.Hero.name == favouriteHero.Hero);
				if (hero != null)
				{
					// Hero tiles pass the default color, which UsedCardPrefab treats as "restore
					// the original colors".
					MostUsedHero.SetCard(hero.Hero.Name ,hero.Hero.Icon, default(Color));
				}
			}

			var mostUsedSpell = tracker.Stats.SpellsUsed.OrderByDescending(x => x.Count).FirstOrDefault();
			if (mostUsedSpell != null)
			{
				var spell = Spells.GetCard(mostUsedSpell.CardId);
				if (spell != null)
				{
					MostCastSpell.SetCard(spell.Name , spell.Icon, spell.Rarity.Color);
				}
			}
			
			var usedUnit = tracker.Stats.UnitsUsed.OrderByDescending(x => x.Count).FirstOrDefault();
			if (usedUnit != null)
			{
				var unit = Units.GetCard(usedUnit.CardId);
				if (unit != null)
				{
					MostUsedUnit.SetCard(unit.Name , unit.Icon , unit.Rarity.Color);
				}
			}
		}
	}
}

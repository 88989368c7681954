using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using _Scripts.Heroes;
using _Scripts.Players;
using _Scripts.UI.Cards;

namespace _Scripts.Cards
{
    [CreateAssetMenu(menuName = "Heroes/Cards/HeroCardsService", fileName = "HeroCardsService")]
    public class HeroCardsService : ScriptableObject
    {
        public CardRepository CardRepository;

        public List<UnOwnedCard> GetUnOwnedCards(PlayerDetails player)
        {
            // Heroes the player already owns are excluded by comparing asset names, then sorted by
            // fraction and then rarity.
            return CardRepository.GetAllHeroeCards()
                .Where(x => player.PlayerHeroes.All(h => h.Hero.name != x.name))
                .OrderBy(x => x.Fraction.Id)
                .ThenBy(x => x.Rarity.Value)
                .Select(CardRepository.ConstructUnOwned)
                .ToList();
        }
    }
}

/*
 * Gives the base player setup each unit's level, stack position and army score, reading all three
 * from the player's hero cast to CardsPlayerHero.
 */
using _Scripts.Events;
using _Scripts.Players;
using _Scripts.Units;
using DefaultNamespace;


namespace _Scripts.Cards
{
    public class CardHeroesPlayerSetup : BasePlayerSetup<UnitTemplateCard, CardUnitStack>
    {
        public override int GetUnitLevel(UnitTemplateCard unit)
        {
            // The level comes straight from CardLevels by card Id, with no fallback such as
            // GetUnitPosition has.
            return ((CardsPlayerHero)Player.PlayerHero).CardLevels[unit.Card.Id];
        }

        public override int GetUnitPosition(UnitTemplateCard unit)
        {
            var stackpositions = ((CardsPlayerHero) Player.PlayerHero).StackPositions;
            // Cards with no saved stack position fall back to the base class's placement.
            if(!stackpositions.ContainsKey(unit.Card.Id))
                return base.GetUnitPosition(unit);

            return stackpositions[unit.Card.Id];
        }
        
        public override float GetArmyScore()
        {
            return OponentsChoserFactory.ComputeHeroArmyScore((CardsPlayerHero)Player.PlayerHero);
        }
    }
}

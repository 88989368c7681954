/*
 * Pairs a unit card with its unit stack under an integer Id, which SetId or the property assigns.
 */
using _Scripts.Cards;
using Nordedor.Framework.Components.Panels;

namespace _Scripts.UI.FightDetailPopup
{
    public class ArmyStackCard : IIdentificable
    {
        public HeroesUnitCard Card;
        public CardUnitStack Stack;

        public int Id { get; set; }

        public void SetId(int id)
        {
            Id = id;
        }
    }
}

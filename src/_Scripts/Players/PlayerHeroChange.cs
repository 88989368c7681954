/*
 * Event data pairing a player hero with a StatChanged amount.
 */
namespace _Scripts.Players
{
    public class PlayerHeroChange
    {
        public IPlayerHero Hero;
        public int StatChanged;
    }
}

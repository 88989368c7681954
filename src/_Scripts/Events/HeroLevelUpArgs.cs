/*
 * Hero level-up details: the hero, the previous level and the new level.
 */
using _Scripts.Players;

namespace _Scripts.Events
{
    public struct HeroLevelUpArgs
    {
        public IPlayerHero Hero;
        public int FromLevel;
        public int ToLevel;
    }
}

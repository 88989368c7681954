/*
 * Win-count thresholds; ProcessArenaMove leaves arena rank 0 after TutorialArenaWinsNeeded wins.
 */
namespace _Scripts.Game.Progress
{
    public static class ProgresConstants
    {
        public static int TutorialArenaWinsNeeded = 4;
        public static int HeroEffectsTurnOnWinsNeeded = 3;
        public static int AutoAddingArmyTurnOfWinsNeeded = 2;
    }
}

using System.Collections.Generic;

namespace _Scripts.Utils
{
    /// <summary>
    /// The statistics of play kept by GameEventsTracker (its Stats and CurrentSessionStats), saved as JSON.
    /// One entry per card id, hero name or currency name, whose counts grow.
    /// </summary>
    [System.Serializable]
    public class GameStatistics
    {
        /// <summary>
        /// Spells the player cast in fights, by spell card id.
        /// </summary>
        public List<CardUsedStatistic> SpellsUsed = new List<CardUsedStatistic>();
        /// <summary>
        /// Unit cards the player took into finished fights, by card id (one count per fight).
        /// </summary>
        public List<CardUsedStatistic> UnitsUsed = new List<CardUsedStatistic>();
        public List<HeroUsedStatistic> HerosUsed = new List<HeroUsedStatistic>();
        /// <summary>
        /// By currency name (GameCurrency.GetCaption(), which is its asset name).
        /// </summary>
        public List<CurrencyUsedStatistic> CurrencySpent = new List<CurrencyUsedStatistic>();
        public int SpellsUpgraded;
        public int UnitsUpgraded;
        /// <summary>
        /// Opponent stacks destroyed in finished fights.
        /// </summary>
        public int UnitsKilled;
        /// <summary>
        /// Hero levels gained.
        /// </summary>
        public int HeroLevelUps;
        public int DailGoalsClaimed;
        public int LongTermGolasClaimed;
    }
}

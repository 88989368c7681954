/*
 * Picks a score multiplier for a number by finding the first range bucket that contains it and
 * returning a random value from that bucket, or 1 when no bucket matches.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace Assets.Main.TicTacToeGlow.src.game.leaderboard
{
    public class LeaderboardPerformance : List<LeaderboardScorePerformance>
    {
        public float GetPerformance(float number)
        {
            // The cast truncates toward zero, so 7.9 is looked up as 7.
            return GetPerformance((int)number);
        }

        public float GetPerformance(int number)
        {
            // Buckets are checked in list order, so overlapping ranges resolve to the earliest
            // one.
            LeaderboardScorePerformance performance = this.FirstOrDefault(x => x.IsInRange(number));

            if (performance == null)
            {
                return 1f;
            }

            return performance.GetPerformance();
        }
    }

    public class LeaderboardScorePerformance
    {
        public int _RangeFrom { get; set; }
        public int _RangeTo { get; set; }
        public List<float> _Performances { get; set; }

        public LeaderboardScorePerformance()
        {
            _Performances = new List<float>(10);
        }

        public bool IsInRange(int number)
        {
            // Both ends are inclusive, so 0..10 contains 0 and 10.
            return number >= _RangeFrom && number <= _RangeTo;
        }

        public float GetPerformance()
        {
            // An empty _Performances makes this index throw.
            return _Performances[Random.Range(0, _Performances.Count)];
        }
    }
}

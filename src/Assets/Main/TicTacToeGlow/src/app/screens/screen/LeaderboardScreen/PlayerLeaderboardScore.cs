using System;
using Assets.Main.TicTacToeGlow.src.game.leaderboard;
using UnityEngine;

namespace Assets.Main.TicTacToeGlow.src.app.screens.screen.LeaderboardScreen
{
    /// <summary>
    /// One row of the league table, the player's or a bot's; saved with the table.
    /// </summary>
    [Serializable]
    public class PlayerLeaderboardScore
    {
        public string Id;
        public string Username;
        public int Score;
        public int PreviousRank;
        [SerializeField] private int _rank;

        /// <summary>
        /// Every new rank keeps the one it replaces in PreviousRank, so a sort that leaves the row
        /// in place shows no move.
        /// </summary>
        public int Rank
        {
            get { return _rank; }
            set
            {
                PreviousRank = _rank;
                _rank = value;
            }
        }

        public LeaderboardMove Move
        {
            get
            {
                if (PreviousRank == 0)
                    return LeaderboardMove.NotSpecified;
                if (Rank == PreviousRank)
                    return LeaderboardMove.Stay;
                return Rank < PreviousRank ? LeaderboardMove.Up : LeaderboardMove.Down;
            }
        }

        public PlayerLeaderboardScore Clone()
        {
            return (PlayerLeaderboardScore) MemberwiseClone();
        }
    }
}

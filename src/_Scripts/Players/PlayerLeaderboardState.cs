/*
 * Maintains a persisted, timed league leaderboard for the player. Score and username changes from
 * PlayerDetails update the player's entry, either by re-sorting or, after enough accumulated
 * score, by a full refresh through LeaderboardBotScoreCalculations. A timer whose length depends
 * on the league rank ends each leaderboard. On expiry the finished ranks are reported, a fresh
 * leaderboard is built for the current arena rank and the new one is announced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Main.TicTacToeGlow.src.app.screens.screen;
using Assets.Main.TicTacToeGlow.src.app.screens.screen.LeaderboardScreen;
using Assets.Main.TicTacToeGlow.src.game.leaderboard;
using _Scripts.Events;
using _Scripts.Game;
using _Scripts.Game.Progress;
using UnityEngine;
using Nordedor.Framework.Core;
using Nordedor.Framework.Core.Persistence;
using Nordedor.Framework.Core.Serialization;
using Nordedor.Framework.Utils.TimeManazment;
using Nordedor.Framework.Utils.TimeManazment.TimedComponents;
using Zenject;

namespace _Scripts.Players
{
    public class PlayerLeaderboardState : PersistentMonoBehaviour<PlayerLeaderboard>
    {
        public PlayerLeaderboard Leaderboard;
        public ArenaRankConfiguration ArenaProgres;
        public List<SerializableTimeSpan> LeagueRankTimers;
        public int PlayerCount;
        public int RefreshTreshold;
        /// <summary>
        /// Score gained since the last full refresh; losses reduce it.
        /// </summary>
        private int ScoreChange = 0;

        [Inject] private PlayerDetails player;
        [Inject] private BattleProgress playerProgress;

        public TimedComponent LeaderboarTimer
        {
            get { return myTimer; }
        }
        public TimedComponent myTimer = new TimedComponent();

        public event EventHandler<int> OnLeaderboardMove;
        public event EventHandler<LeaderboardFinishedArgs> OnLeaderboardFinished;
        public event EventHandler<PlayerLeaderboard> OnNewLeaderboard;

        void Start()
        {
            myTimer.SetId("Leaderboard_time");
            player.OnScoreChange += OnPlayerScoreChange;
            player.OnUsernameChanged+= OnPlayerUsernameChanged;
            myTimer.OnTimerExpired += TimerExpired;

            // Handlers are attached before loading; when nothing loads, no leaderboard or timer is
            // set up here.
            if (Load())
            {
                // When Initialize returns false, a new timer is started for the loaded league
                // rank.
                if (!myTimer.Initialize())
                {
                    myTimer.AddTimer(GetLeaguTimer(Leaderboard.CurrentRank));
                }

                if (myTimer.ExpireIn > TimeService.Now)
                {
                    RefreshLeaderboard();
                }
            }
        }

        private void OnPlayerUsernameChanged(object sender, string e)
        {
            Leaderboard.Player.Username = player.Username;
            Save();
        }

        private void OnPlayerScoreChange(object sender, IntChangeArgs e)
        {
            ScoreChange += e.To - e.From;
            try
            {
                // With a threshold of 50, gains of 20 and then 35 first only re-sort; the second
                // brings the total to 55, which resets it to 0 and refreshes fully.
                if (ScoreChange >= RefreshTreshold)
                {
                    ScoreChange = 0;
                    RefreshLeaderboard();
                }
                else
                {
                    Leaderboard.Player.Score = player.Score;
                    Leaderboard.SortLeaderboardByScore();
                    if (Leaderboard.Player.PreviousRank != Leaderboard.Player.Rank)
                    {
                        // The argument is PreviousRank minus Rank, so moving from 5 to 3 reports
                        // 2.
                        OnLeaderboardMove?.Invoke(this, Leaderboard.Player.PreviousRank - Leaderboard.Player.Rank);
                    }
                }
            }
            catch (Exception)
            {
                // Any exception while handling a score change rebuilds the whole leaderboard.
                RegenerateLeaderboard();
            }
        }

        private TimeSpan GetLeaguTimer(int rank)
        {
            // Rank 1 or below uses the first timer, rank r uses index r minus 1, and ranks past
            // the list use the last. With three timers, rank 5 gets index 2. An empty list throws.
            if (rank <= 1)
            {
                return LeagueRankTimers[0].TimeSpan;
            }
            if (rank - 1 < LeagueRankTimers.Count)
            {
                return LeagueRankTimers[rank - 1].TimeSpan;
            }
            return LeagueRankTimers[LeagueRankTimers.Count - 1].TimeSpan;
        }

        private void TimerExpired(object sender, ITimedComponent e)
        {
            // Raised before regeneration, so the args hold the finished leaderboard's ranks.
            OnLeaderboardFinished?.Invoke(this, new LeaderboardFinishedArgs() {LeaderboardRank = Leaderboard.CurrentRank, PlayerRank = Leaderboard.Player.Rank});
            RegenerateLeaderboard();
            OnNewLeaderboard?.Invoke(this, Leaderboard);
        }

        public void RegenerateLeaderboard()
        {
            Leaderboard = NewPlayerLeaderboard();
            Leaderboard.CurrentRank = playerProgress.Progress.ArenaProgres.ArenaRank;
            // The running timer is cancelled before a new one for the arena rank starts, and the
            // result is saved at once.
            myTimer.Cancel();
            myTimer.AddTimer(GetLeaguTimer(Leaderboard.CurrentRank));
            Save();
        }

        public void RefreshLeaderboard()
        {
            // A leaderboard with fewer than PlayerCount entries is rebuilt before refreshing.
            if (Leaderboard != null && (Leaderboard.Players.Count < PlayerCount))
            {
                RegenerateLeaderboard();
            }

            // The difference between the player's live score and the entry's stored score goes to
            // the bot calculation, which returns the leaderboard to keep.
            var scoreDef = player.Score - Leaderboard.Player.Score;
            Leaderboard.Player.Score = player.Score;
            Leaderboard = LeaderboardBotScoreCalculations.RefreshLeaderbord(Leaderboard, scoreDef);
        }

        private PlayerLeaderboard NewPlayerLeaderboard()
        {
            // An arena rank of 0 or below takes the first configured rank range; otherwise
            // GetRange picks it, and the range becomes a Vector2 of from and to.
            var playerRank = playerProgress.Progress.ArenaProgres.ArenaRank <= 0 ? ArenaProgres.Ranks.First() : ArenaProgres.GetRange(playerProgress.Progress.ArenaProgres.ArenaRank);
            return new PlayerLeaderboard(new PlayerLeaderboardScore()
            {
                Id = "player.Username",
                Username = player.Username,
                Score = player.Score
            },
                PlayerCount, 
                new Vector2(playerRank.RangeFrom, playerRank.RangeTo));
        }

        protected override void OnLoaded(PlayerLeaderboard loadeData)
        {
            Leaderboard = loadeData;
            // The entry with the player's username is replaced by Leaderboard.Player, so the list
            // and the Player field agree after loading; with no match the list is left as is.
            var index = Leaderboard.Players.FindIndex(x => x.Username == player.Username);
            if (index != -1)
            {
                Leaderboard.Players[index] = Leaderboard.Player;
            }
        }

        protected override PlayerLeaderboard OnSave()
        {
            return Leaderboard;
        }
    }
}

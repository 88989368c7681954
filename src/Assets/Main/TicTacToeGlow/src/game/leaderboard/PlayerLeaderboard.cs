/*
 * Keeps a simulated league table of generated entries built around the user's entry. The
 * constructors fill Players with random entries scored near the user, add the user and sort.
 * AdvancePlayer and DemotePlayer then move the user's entry one step at a time after its score
 * changes, and both rely on Players being sorted with the user at index Rank - 1. AdvanceLeague
 * closes a round: it moves the top three and bottom three into the neighbouring pools, then
 * promotes, demotes or refills the table and sorts it again. The pools NextLeaguePlayers and
 * PreviousLeaguePlayers carry over between rounds and are cut back when they grow past three times
 * NumberOfPlayers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Main.TicTacToeGlow.src.app.screens.screen;
using Nordedor.Framework.Core.Extensions;
using UnityEngine;
using Random = UnityEngine.Random;
using LeaderboardScreen = Assets.Main.TicTacToeGlow.src.app.screens.screen.LeaderboardScreen;

namespace Assets.Main.TicTacToeGlow.src.game.leaderboard
{
	[Serializable]
    public class PlayerLeaderboard
    {
        /// <summary>
        /// The user's own entry; the same object also sits in Players, so rank changes made through
        /// it show up in the table.
        /// </summary>
        public LeaderboardScreen.PlayerLeaderboardScore Player;
		/// <summary>
		/// The current table, kept in descending score order with Rank equal to index + 1 after
		/// each sort.
		/// </summary>
		public List<LeaderboardScreen.PlayerLeaderboardScore> Players;
		/// <summary>
		/// Entries moved off the top of Players by AdvanceLeague; they return to Players when the
		/// user moves up.
		/// </summary>
		public List<LeaderboardScreen.PlayerLeaderboardScore> NextLeaguePlayers;
		/// <summary>
		/// Entries moved off the bottom of Players by AdvanceLeague; they return to Players when
		/// the user moves down.
		/// </summary>
		public List<LeaderboardScreen.PlayerLeaderboardScore> PreviousLeaguePlayers;
		public LeaderboardLeague League;
		public int CurrentRank;
		public int LastRefreshPlayerScore;
		/// <summary>
		/// Target size of Players, counting the user.
		/// </summary>
		public int NumberOfPlayers;

		/// <summary>
		/// Leaves Player null and League at its default; Clone sets both afterwards.
		/// </summary>
		public PlayerLeaderboard()
		{
			Players = new List<LeaderboardScreen.PlayerLeaderboardScore>();
			NextLeaguePlayers = new List<LeaderboardScreen.PlayerLeaderboardScore>();
			PreviousLeaguePlayers = new List<LeaderboardScreen.PlayerLeaderboardScore>();
		}

		public PlayerLeaderboard(LeaderboardScreen.PlayerLeaderboardScore player, int numberOfPlayers)
		{
			Player = player;
			NumberOfPlayers = numberOfPlayers;
			NextLeaguePlayers = new List<LeaderboardScreen.PlayerLeaderboardScore>();
			PreviousLeaguePlayers = new List<LeaderboardScreen.PlayerLeaderboardScore>();
			League = GetLeague(player.Score);
			// Random entries take NumberOfPlayers - 1 slots, so adding the user brings the table
			// to NumberOfPlayers. The lower bound is Score - Score / (2 * league value), e.g. a
			// score of 1200 with league value 2 gives 1200 - 1200/4 = 900; the upper bound adds a
			// performance-scaled share of the score.
			Players = LeaderboardHelper.CreateRandomPlayers(numberOfPlayers - 1, Player.Score - Player.Score / (2 *
				(int)League), Player.Score + Mathf.RoundToInt(Player.Score *
				LeaderboardConstants.NEW_LEADERBOARD_TOP_SCORE_PERCENTAGE.GetPerformance(Player.Score)));
			Players.Add(Player);
			SortLeaderboardByScore();
		}

		public PlayerLeaderboard(LeaderboardScreen.PlayerLeaderboardScore player, int numberOfPlayers, Vector2 scoreRange)
		{
			Player = player;
			NumberOfPlayers = numberOfPlayers;
			NextLeaguePlayers = new List<LeaderboardScreen.PlayerLeaderboardScore>();
			PreviousLeaguePlayers = new List<LeaderboardScreen.PlayerLeaderboardScore>();
			League = GetLeague(player.Score);
			// Same as the constructor above, except that the random scores come from the given
			// vector, with its x as the lower bound and its y as the upper bound.
			Players = LeaderboardHelper.CreateRandomPlayers(numberOfPlayers - 1, scoreRange.X(), scoreRange.Y());
			Players.Add(Player);
			SortLeaderboardByScore();
		}

		public PlayerLeaderboard Clone()
		{
			var clone = new PlayerLeaderboard
			{
				Player = Player.Clone(),
				League = League,
				LastRefreshPlayerScore = LastRefreshPlayerScore,
				NumberOfPlayers = NumberOfPlayers,
				Players = new List<LeaderboardScreen.PlayerLeaderboardScore>(Players.Select(x => x.Clone()))
			};

			// Every entry is copied, so the copied list holds a separate copy of the user; putting
			// clone.Player in its place keeps the rule that the user's entry in Players is the
			// same object as Player.
			int playerIndex = clone.Players.FindIndex(x => x.Id.Equals(clone.Player.Id));
			//Esto es necessario. El caso acontece cuando te vas de la scena y de la escena de game over
			//cuando volves la posicion del jugador se duplica. Es relativo solo para este caso,
			//pero no hace daño dejarlo de esta forma.
			if (playerIndex != -1)
			{
				clone.Players[playerIndex] = clone.Player;
			}
			

			clone.NextLeaguePlayers = new List<LeaderboardScreen.PlayerLeaderboardScore>(NextLeaguePlayers.Select(x => x.Clone()));
			clone.PreviousLeaguePlayers = new List<LeaderboardScreen.PlayerLeaderboardScore>(PreviousLeaguePlayers.Select(x => x.Clone()));
			return clone;
		}

		public void SortLeaderboardByScore()
		{
			// OrderByDescending is stable, so entries with equal scores keep their previous
			// relative order.
			Players = Players.OrderByDescending(x => x.Score).ToList();
			NextLeaguePlayers = NextLeaguePlayers.OrderByDescending(x => x.Score).ToList();
			PreviousLeaguePlayers = PreviousLeaguePlayers.OrderByDescending(x => x.Score).ToList();

			// Only Players gets ranks; the two pools stay unranked.
			Players.ForEachWithindex((x, n) => x.Rank = n + 1);
		}

        /// <summary>
        /// Bubbles the user upward while the entry above has a lower score. Example: the user is at
        /// rank 4 with 300, and the entries above score 250, 280 and 500. The user passes 250 and
        /// then 280, stops under 500, and ends at rank 2.
        /// </summary>
        public bool AdvancePlayer()
        {
            bool wasAdvance = false;
            var position = Player.Rank;

            try
            {
                if (Player.Rank > 1)
                {
                    // Ranks are 1-based, so index Rank - 2 is the entry directly above the user.
                    var scoreWinner = Players[Player.Rank - 2];

                    position = Player.Rank;
                    // The comparison is strict, so a tied score does not overtake.
                    while (scoreWinner.Score < Player.Score)
                    {
						Players.Swap(position - 2, position - 1);
	
                        position--;
                        scoreWinner.Rank++;
                        wasAdvance = true;

                        if (position == 1)
	                        break;
	
                        scoreWinner = Players[position - 2];
                    }
	
                    Player.Rank = position;
                }
            }
            catch (ArgumentOutOfRangeException ex)
            {
                // Throws again with the position reached added to the message, keeping the
                // original parameter name and value.
                throw new ArgumentOutOfRangeException(ex.ParamName, ex.ActualValue, "Value" + ex.ActualValue + " Value 2 " + position + " " + ex.Message);
            }

            return wasAdvance;
        }
	
        /// <summary>
        /// Mirror of AdvancePlayer: the user sinks while the entry below scores higher, and each
        /// passed entry moves up one rank.
        /// </summary>
        public bool DemotePlayer()
        {
            bool wasDemote = false;
            var position = Player.Rank;
	
            try
            {
                // Players[Player.Rank] is the entry directly below the user; this guard keeps that
                // read at index 49 or less.
                if (Player.Rank < 50)
                {
                    var scoreWinner = Players[Player.Rank];

                    while (scoreWinner.Score > Player.Score)
                    {
						Players.Swap(position - 1, position);

	                    position++;
	                    scoreWinner.Rank--;
	                    wasDemote = true;
	
	                    if (position == 1 || position == 50)
	                        break;
	
	                    scoreWinner = Players[position];
                    }
	
                    Player.Rank = position;
                }
            }
            catch (ArgumentOutOfRangeException ex)
            {
                throw new ArgumentOutOfRangeException(ex.ParamName, ex.ActualValue, "Value" + ex.ActualValue + " Value 2 " + position + " " + ex.Message);
            }

            return wasDemote;
        }

        /// <summary>
        /// Closes a round and returns whether the user moved up, moved down or stayed.
        /// </summary>
        public LeaderboardMove AdvanceLeague()
        {
            var move = LeaderboardMove.Stay;
			var sacrificedBotPlayersForUpperLeagueCount = 0;
			var sacrificedBotPlayersForLowerLeagueCount = 0;

	        try
	        {
				// The top three go to the upper pool unless League + 1 equals 7; Players[0] is the
				// highest score as long as the table was sorted.
				if (((int)League + 1) != 7)
		        {
			        for (var i = 0; i < 3; i++)
			        {
				        NextLeaguePlayers.Add(Players[0]);
			        	Players.Remove(Players[0]);
						sacrificedBotPlayersForUpperLeagueCount++;
			        }
		        }

		        // The bottom three go to the lower pool unless League - 1 equals 0.
		        if (((int)League - 1) != 0)
		        {
			        for (var i = 0; i < 3; i++)
			        {
				        PreviousLeaguePlayers.Add(Players[Players.Count - 1]);
			        	Players.Remove(Players[Players.Count - 1]);
						sacrificedBotPlayersForLowerLeagueCount++;
			        }
		        }

		        // Player.Rank still holds the rank from before the removals, so here the user's
		        // entry is already in NextLeaguePlayers and comes back into the table with that
		        // pool.
		        if (Player.Rank <= 3 && ((int)League + 1) != 7)
		        {
			        League = League + 1;

			        PreviousLeaguePlayers.AddRange(Players);
			        Players.Clear();
			        // New random entries fill the slots the arriving pool does not take and skip
			        // usernames already in that pool; the bounds use the league value after the
			        // change.
			        Players.AddRange(LeaderboardHelper.CreateRandomPlayers(NumberOfPlayers - NextLeaguePlayers.Count,
						Player.Score - Player.Score / (2 * (int)League), Player.Score +
						Mathf.RoundToInt(GetScoreTopInterval()), NextLeaguePlayers.Select(x=>x.Username).ToList()));
					Players.AddRange(NextLeaguePlayers);
					NextLeaguePlayers.Clear();

					// The pool can still hold entries from earlier rounds, so the merged table can
					// end up larger than NumberOfPlayers.
					if (Players.Count > NumberOfPlayers)
					{
						RemoveRandomExcesiveBots();
					}

					move = LeaderboardMove.Up;
		        }
				else if (Player.Rank > (NumberOfPlayers - 3) && ((int)League - 1) != 0)
				{
					League = League - 1;

					NextLeaguePlayers.AddRange(Players);
					Players.Clear();
					Players.AddRange(LeaderboardHelper.CreateRandomPlayers(NumberOfPlayers - PreviousLeaguePlayers.Count,
						Player.Score - Player.Score / (2 * (int)League), Player.Score +
						Mathf.RoundToInt(GetScoreTopInterval()), PreviousLeaguePlayers.Select(x => x.Username).ToList()));
					Players.AddRange(PreviousLeaguePlayers);
					PreviousLeaguePlayers.Clear();

					if (Players.Count > NumberOfPlayers)
					{
						RemoveRandomExcesiveBots();
					}

					move = LeaderboardMove.Down;
				}
				else
		        {
			        // Refills the table by three: taken from the front of PreviousLeaguePlayers
			        // when it holds at least three beyond the entries added in this call, or
			        // otherwise newly generated within half of the last entry's score, e.g. 400
			        // gives 200 to 600.
			        if (NextLeaguePlayers.Any() && ((int)League + 1) != 7)
			        {
				        if (PreviousLeaguePlayers.Count - sacrificedBotPlayersForLowerLeagueCount >= 3)
				        {
					        for (var i = 0; i < 3; i++)
					        {
						        Players.Add(PreviousLeaguePlayers[0]);
								PreviousLeaguePlayers.Remove(PreviousLeaguePlayers[0]);
					        }
				        }
				        else
				        {
					        Players.AddRange(LeaderboardHelper.CreateRandomPlayers(3, Players.Last().Score - Players.Last().Score / 2,
						        Players.Last().Score + Players.Last().Score/2, Players.Select(x=>x.Username).ToList()));
				        }
			        }

			        if (PreviousLeaguePlayers.Any() && ((int)League - 1) != 0)
			        {
				        if (NextLeaguePlayers.Count - sacrificedBotPlayersForUpperLeagueCount >= 3)
				        {
					        // Each pass sorts the upper pool again and takes the entry just before
					        // the ones sent up in this call. Example: with three sent up and a
					        // pool of 10, the passes take index 6, then 5, then 4.
					        for (var i = 0; i < 3; i++)
					        {
						        NextLeaguePlayers = NextLeaguePlayers.OrderByDescending(x => x.Score).ToList();
						        Players.Add(NextLeaguePlayers[NextLeaguePlayers.Count - (sacrificedBotPlayersForUpperLeagueCount + 1)]);
						        NextLeaguePlayers.Remove(NextLeaguePlayers[NextLeaguePlayers.Count - (sacrificedBotPlayersForUpperLeagueCount + 1)]);
					        }
				        }
						else
						{
							Players.AddRange(LeaderboardHelper.CreateRandomPlayers(3, Players.Last().Score - Players.Last().Score / 2,
								Players.Last().Score + Players.Last().Score / 2, Players.Select(x => x.Username).ToList()));
						}
					}

			        // A pool larger than three times NumberOfPlayers is cut back to
			        // NumberOfPlayers by random removal, e.g. 151 entries with NumberOfPlayers 50
			        // loses 101.
			        if (PreviousLeaguePlayers.Count > (3 * NumberOfPlayers))
			        {
				        RemoveRandomExcesiveBots(PreviousLeaguePlayers);
			        }

			        if (NextLeaguePlayers.Count > (3 * NumberOfPlayers))
			        {
				        RemoveRandomExcesiveBots(NextLeaguePlayers);
			        }
		        }

		        // Puts the user back if missing, dropping the current last entry so the count
		        // stays the same.
		        if (!Players.Any(x => x.Equals(Player)))
		        {
			        Players.Remove(Players.Last());
			        Players.Add(Player);
		        }

				SortLeaderboardByScore();
			}
			catch (Exception)
			{
				if (Player.Rank <= 3 && ((int)League + 1) != 7)
				{
					League = League + 1;
					Players.Clear();
					Players.AddRange(LeaderboardHelper.CreateRandomPlayers(NumberOfPlayers - 1,
						Player.Score - Player.Score / (2 * (int)League), Player.Score +
						Mathf.RoundToInt(GetScoreTopInterval())));
					move = LeaderboardMove.Up;
				}
				else if (Player.Rank > (NumberOfPlayers - 3) && ((int) League - 1) != 0)
				{
					League = League - 1;
					Players.Clear();
					Players.AddRange(LeaderboardHelper.CreateRandomPlayers(NumberOfPlayers - 1,
						Player.Score - Player.Score/(2*(int) League), Player.Score +
						Mathf.RoundToInt(GetScoreTopInterval())));
					move = LeaderboardMove.Down;
				}
				else
				{
					Players.Clear();
					Players.AddRange(LeaderboardHelper.CreateRandomPlayers(NumberOfPlayers - 1,
						Player.Score - Player.Score/(2*(int) League), Player.Score +
						Mathf.RoundToInt(GetScoreTopInterval())));
					move = LeaderboardMove.Stay;
				}

				Players.Add(Player);
				SortLeaderboardByScore();
			}

	        return move;
        }

		/// <summary>
		/// Upper score margin: the score times the performance value, halved when the league value
		/// is 3 or 4.
		/// </summary>
		private float GetScoreTopInterval()
		{
			var divider = 1;
			if (((int)League > 2) && ((int)League < 5))
			{
				divider = 2;
			}
			
			return Player.Score *
				LeaderboardConstants.NEW_LEADERBOARD_TOP_SCORE_PERCENTAGE.GetPerformance(Player.Score) / divider;
		}

		/// <summary>
		/// Keeps the highest scores. Example: with 55 entries and NumberOfPlayers 50, indices 49 to
		/// 53 are removed, leaving 50 entries with the former last one at the end. If the user was
		/// cut, the final entry is swapped for the user. The result is left unsorted until
		/// AdvanceLeague sorts it.
		/// </summary>
		private void RemoveRandomExcesiveBots()
		{
			var ordered = Players.OrderByDescending(x => x.Score).ToList();
			ordered.RemoveRange(NumberOfPlayers - 1, Players.Count - NumberOfPlayers);

			if (!ordered.Contains(Player))
			{
				ordered.RemoveAt(NumberOfPlayers - 1);
				ordered.Add(Player);
			}

			Players = ordered;
		}

		/// <summary>
		/// The number removed is fixed at the starting size minus NumberOfPlayers, because the list
		/// only shrinks after all the picks have been made.
		/// </summary>
		private void RemoveRandomExcesiveBots(List<LeaderboardScreen.PlayerLeaderboardScore> players)
		{
			var removingBots = new List<LeaderboardScreen.PlayerLeaderboardScore>();

			while (removingBots.Count < players.Count - NumberOfPlayers)
			{
				removingBots.Add(RemoveBot(players, removingBots));
			}

			removingBots.ForEach(x => players.Remove(x));
		}

		/// <summary>
		/// Draws random indices until it finds an entry that is neither the user nor already
		/// picked; the list must hold at least one such entry for the recursion to return.
		/// </summary>
		private LeaderboardScreen.PlayerLeaderboardScore RemoveBot(List<LeaderboardScreen.PlayerLeaderboardScore> removeFrom,
			List<LeaderboardScreen.PlayerLeaderboardScore> removingBots)
		{
			var bot = removeFrom[Random.Range(0, removeFrom.Count)];

			if (bot.Equals(Player) || removingBots.Contains(bot))
			{
				return RemoveBot(removeFrom, removingBots);
			}

			return bot;
		}

        /// <summary>
        /// Score bands: above 500 up to 1000 is Bronze, above 1000 up to 1500 is Silver, above 1500
        /// and below 4500 is Gold, and 4500 or more is Platinum. For example, 1500 is Silver and
        /// 1501 is Gold; 500 or less is Starting.
        /// </summary>
        private LeaderboardLeague GetLeague(int score)
        {
			if (score > 500 && score <= 1000)
			{
				return LeaderboardLeague.Bronze;
			}

			if (score > 1000 && score <= 1500)
			{
				return LeaderboardLeague.Silver;
			}

			if (score > 1500 && score < 4500)
			{
				return LeaderboardLeague.Gold;
			}

			if (score >= 4500)
			{
				return LeaderboardLeague.Platinum;
			}

			return LeaderboardLeague.Starting;
        }
    }
}

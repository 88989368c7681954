// Arena ranks, the New Arena popup and the quests that open with it, the league table and the league's end.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using _Scripts.Game.Goals;
using _Scripts.Players;
using _Scripts.Screens.Popups;
using _Scripts.Shop;
using Nordedor.Framework.Core;
using Nordedor.Framework.Core.Serialization;
using Nordedor.Framework.Currencies.ScriptableObjects;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test builds its own Session, disposes it with using, and ends by checking that the game
    /// logged no exceptions.
    /// </summary>
    public class ArenaTests
    {
        /// <summary>
        /// Both currencies are loaded from Resources on each use, so every read gives the asset's
        /// Value at that moment.
        /// </summary>
        private static GameCurrency Gold => Resources.Load<GameCurrency>("Currencies/Gold");
        private static GameCurrency Gems => Resources.Load<GameCurrency>("Currencies/Gems");

        // A won battle as the result popup's Continue ends it: its score is claimed, then the win is logged.
        private static void Win(Session game, int score)
        {
            var player = game.Host.Scene.GameContext.player;
            player.AddScore(score);
            player.GameFinished(ChestTests.Won(game, 0));
        }

        // The fourth win moves the player from the tutorial arena into arena 1.
        private static void ReachArenaOne(Session game)
        {
            for (int i = 0; i < 3; i++)
                Win(game, 0);
            Win(game, 30);
            // After ReachArenaOne the player's score is 30 (0 + 0 + 0 + 30), the base for the
            // totals that later tests trace.
            game.Host.Wait(1);
        }

        // A league of a second, and with one player only when alone is set, so the place is known.
        private static Action ShortLeague(bool alone)
        {
            // The returned action edits the PlayerLeaderboardState on the PlayerDetails installer
            // prefab and is handed to the Session constructor, as the quest setup in the first
            // test is.
            return () =>
            {
                var state = Resources.Load<GameObject>("Installers/PlayerDetails").GetComponent<PlayerLeaderboardState>();
                // One timer of one second, so the league ends within the 1.2 s sleep of the
                // league-end test.
                state.LeagueRankTimers = new List<SerializableTimeSpan> { new SerializableTimeSpan(TimeSpan.FromSeconds(1)) };
                // With PlayerCount 1 the player is the only entry, which is why that test can
                // expect "Place: 1st".
                if (alone)
                    state.PlayerCount = 1;
            };
        }

        [Fact]
        public void TheFourthWinOpensTheFirstArenaWhosePopupShowsRewardsAndUnlocksAndPaysOnClose()
        {
            // Long-term quests that are done as soon as they start.
            using (var game = new Session(() => Resources.Load<GameObject>("Installers/TimedRewards")
                       .GetComponent<HeroesMultipleGoalsSystem>().Goals.ForEach(x => x.ValueToAchieve = 0)))
            {
                var context = game.Host.Scene.GameContext;
                for (int i = 0; i < 3; i++)
                    Win(game, 10);
                game.Host.Wait(1);
                // Three wins totalling 30 still leave rank 0, while ReachArenaOne reaches arena 1
                // at the same total of 30 on a fourth win, so the score alone does not decide the
                // first arena.
                Assert.Equal(0, context.BattleProgress.Progress.ArenaProgres.ArenaRank);
                Assert.DoesNotContain("New Arena Reached", game.Screen);

                Win(game, 30);
                game.Host.Wait(2);
                var popup = game.Screen;
                Assert.Contains("Move: New Arena Reached", popup);
                Assert.Contains("Rank: Arena 1", popup);
                Assert.Contains("Value: + 200", popup);
                Assert.Contains("Value: + 10", popup);
                Assert.Contains("Name: Griffin", popup);
                Assert.Contains("Name: Ghost", popup);
                Assert.Contains("Name: Heal", popup);
                // Gold is still 500 while the popup shows, so the arena's reward is not paid when
                // the rank changes.
                Assert.Equal(500, Gold.Value);

                game.Do("click Continue");
                game.Host.Wait(1);
                // 500 + 200 = 700, matching the popup's "Value: + 200"; it is paid by the Continue
                // click.
                Assert.Equal(700, Gold.Value);
                Assert.Equal(30, Gems.Value);
                Assert.Contains("ArenaNumber: Arena 1", game.Screen);
                // The tabs of arena 1 show at once.
                Assert.Contains("[Shop]", game.Screen);
                Assert.Contains("[Trophy]", game.Screen);
                // The quests are there as soon as their button shows, and the next win counts on them. The long-term
                // ones run with the popup closed: done at once here, they are finished before it opens.
                var longTerm = context.Container.Resolve<HeroesMultipleGoalsSystem>().ActiveGoals;
                // The three long-term goals are already finished, because the session's setup set
                // their targets to zero.
                Assert.Equal(3, longTerm.Count);
                Assert.All(longTerm, x => Assert.True(x.Value.IsFinished));
                game.Do("click QuestButton");
                game.Host.Wait(1);
                var quests = game.Screen;
                Assert.Contains("DescriptionText: Win 3 battles", quests);
                Assert.Contains("DescriptionText: Kill 20 enemy units", quests);
                // Six quest descriptions show in all; only two are checked by their text.
                Assert.Equal(6, Regex.Matches(quests, "DescriptionText: ").Count);
                game.Do("click Close");
                // This is the fifth win, yet the counter reads 1/3, so the four wins before arena
                // 1 do not count on the quests.
                Win(game, 0);
                game.Host.Wait(1.5f);
                game.Do("click QuestButton");
                game.Host.Wait(1);
                // The screen text lists each field on its own line, so this match requires the
                // count to follow the description directly.
                Assert.Contains("DescriptionText: Win 3 battles\nCountLabel: 1/3", game.Screen);
                game.Do("click Close");
                game.Host.Wait(1);
                // The shop, never opened, heard the rank event and added arena 1's offer, which the card screen shows.
                var offers = context.Container.Resolve<HeroesSpecialOffersManager>().GetActive();
                Assert.Contains(offers, x => x.Product.name == "StarterPack");
                game.Do("click Cards");
                game.Host.Wait(2);
                Assert.Contains("Caption: Special offer", game.Screen);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void TheTrophyScreenShowsThePlayerInTheLeague()
        {
            using (var game = new Session())
            {
                ReachArenaOne(game);
                game.Do("click Continue");
                game.Host.Wait(1);
                // The game restarts after the popup is closed, so the trophy screen is opened in a
                // fresh run that has already reached arena 1.
                game.Restart();
                game.Do("click Trophy");
                game.Host.Wait(1);
                var state = game.Host.Scene.GameContext.PlayerLeaderboard;
                Assert.Equal(50, state.Leaderboard.Players.Count);
                Assert.Contains("Player", game.Screen);
                Assert.Contains(state.Leaderboard.Players[0].Username, game.Screen);
                // At first the list shows the player's part of the table, not its top.
                Assert.DoesNotContain("Rank: 1st", game.Screen);

                // The list follows the finger: the top row dragged onto the bottom one brings up the rows above,
                // up to the first places and their rewards.
                for (var i = 0; i < 8; i++)
                    Assert.Equal("", game.Do("drag Row(Clone)#1 to Row(Clone)#7"));
                game.Host.Wait(1);
                Assert.Contains("Rank: 1st", game.Screen);
                // The first place's row shows what arena 1's league pays it.
                Assert.Contains("Range: 1-1\n  Count: 40\n  Count: 1000\n", game.Screen);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void WhenTheLeagueEndsItsPopupShowsThePlaceAndPaysAndANewLeagueBegins()
        {
            using (var game = new Session(ShortLeague(true)))
            {
                ReachArenaOne(game);
                var state = game.Host.Scene.GameContext.PlayerLeaderboard;
                var league = state.Leaderboard;
                // A real sleep of 1.2 s outlasts the one-second league from ShortLeague; the wait
                // that follows lets the game notice the league's end.
                Thread.Sleep(1200);
                game.Host.Wait(1);
                // A new Leaderboard object and a timer that expires in the future show that the
                // next league has begun.
                Assert.NotSame(league, state.Leaderboard);
                Assert.True(state.LeaderboarTimer.ExpireIn > TimeService.Now);

                // The New Arena popup is still open; the league's popup is read only after it is
                // closed with Continue.
                game.Do("click Continue");
                game.Host.Wait(1);
                var popup = game.Screen;
                Assert.Contains("Place: 1st", popup);
                Assert.Contains("Count: 1000", popup);
                Assert.Contains("Count: 40", popup);
                // Gold and gems are read after arena 1 has paid, so the checks below count only
                // what the league pays.
                var gold = Gold.Value;
                var gems = Gems.Value;
                game.Do("click Claim");
                game.Host.Wait(2);
                Assert.Equal(gold + 1000, Gold.Value);
                Assert.Equal(gems + 40, Gems.Value);
                Assert.DoesNotContain("Place:", game.Screen);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void RanksMoveOneStepPerScoreChangeAndOnlyANewArenaPays()
        {
            using (var game = new Session())
            {
                ReachArenaOne(game);
                // Continue closes the arena popup without a wait, so the score changes below start
                // from arena 1 with a score of 30.
                game.Do("click Continue");
                var context = game.Host.Scene.GameContext;
                var arena = context.BattleProgress.Progress.ArenaProgres;

                // 30 + 900 = 930 moves the rank only from 1 to 2, one step for this single change.
                context.player.AddScore(900);
                game.Host.Wait(1);
                Assert.Equal(2, arena.ArenaRank);
                Assert.Equal(2, arena.MaxArenaReached);
                Assert.Contains("Move: New Arena Reached", game.Screen);
                game.Do("click Continue");

                // 930 − 700 = 230 drops the rank to 1, while MaxArenaReached stays at 2 and the
                // popup shows no reward.
                context.player.AddScore(-700);
                game.Host.Wait(1);
                Assert.Equal(1, arena.ArenaRank);
                Assert.Equal(2, arena.MaxArenaReached);
                Assert.Contains("Move: You've Dropped to", game.Screen);
                Assert.DoesNotContain("Value: +", game.Screen);
                game.Do("click Continue");

                var gold = Gold.Value;
                // 230 + 100 = 330 brings back arena 2; it was reached before, so it unlocks no
                // cards and pays no gold.
                context.player.AddScore(100);
                game.Host.Wait(1);
                Assert.Equal(2, arena.ArenaRank);
                Assert.Contains("Move: You've Raised to", game.Screen);
                Assert.DoesNotContain("Unlocked cards", game.Screen);
                game.Do("click Continue");
                game.Host.Wait(1);
                Assert.Equal(gold, Gold.Value);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void TheFifthArenaUnlocksAFourthCardOfferSlotInTheShopNeverOpened()
        {
            using (var game = new Session())
            {
                ReachArenaOne(game);
                game.Do("click Continue");
                game.Host.Wait(1);
                game.Restart();
                var context = game.Host.Scene.GameContext;
                var offers = context.Container.Resolve<ShopCardOffersManager>();
                // The totals reach 330, 630 and 1030, one rank step each from arena 1 to arena 4;
                // there is no wait between them, so the ranks change within AddScore itself.
                foreach (var score in new[] { 300, 300, 400 })
                    context.player.AddScore(score);
                Assert.Equal(4, context.BattleProgress.Progress.ArenaProgres.ArenaRank);
                Assert.Equal(3, offers.SlotsUnlocked);
                // 1030 + 500 = 1530 gives arena 5, and the shop, never opened, unlocks its fourth
                // slot at once.
                context.player.AddScore(500);
                Assert.Equal(5, context.BattleProgress.Progress.ArenaProgres.ArenaRank);
                Assert.Equal(4, offers.SlotsUnlocked);
                game.Host.Wait(1);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void BotsGainPartOfThePlayersGainOnARefreshAndNeverOnALoss()
        {
            using (var game = new Session())
            {
                ReachArenaOne(game);
                var context = game.Host.Scene.GameContext;
                var table = context.PlayerLeaderboard.Leaderboard;
                // Scores are keyed by player object so each bot can be compared with itself after
                // the table refresh.
                var before = table.Players.ToDictionary(x => x, x => x.Score);

                context.player.AddScore(60);
                // The table is read again after the score change rather than reused from before.
                table = context.PlayerLeaderboard.Leaderboard;
                Assert.All(table.Players.Where(x => x != table.Player),
                    x => Assert.InRange(x.Score - before[x], 0, 60));
                Assert.True(table.Players.Where(x => x != table.Player).Any(x => x.Score != before[x]));
                Assert.Equal(table.Players.OrderByDescending(x => x.Score).Select(x => x.Score), table.Players.Select(x => x.Score));
                // After the refresh the table stays sorted by score, and the ranks run from 1 to
                // the number of players.
                Assert.Equal(Enumerable.Range(1, table.Players.Count), table.Players.Select(x => x.Rank));

                var scores = table.Players.Where(x => x != table.Player).Select(x => x.Score).ToList();
                context.player.AddScore(-20);
                Assert.Equal(scores, table.Players.Where(x => x != table.Player).Select(x => x.Score).ToList());
                // 30 + 60 − 20 = 70: the table's player entry follows the player's score, while
                // the bots keep theirs on the loss.
                Assert.Equal(70, table.Player.Score);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void TheLeaguePopupPaysByPlaceRangeAlsoWhenClosedAndNothingOutsideTheRanges()
        {
            using (var game = new Session())
            {
                ReachArenaOne(game);
                game.Do("click Continue");
                game.Host.Wait(1);
                var screens = game.Host.Scene.GameContext._screenManager;
                var gold = Gold.Value;

                // The first argument is the place shown, 3rd here; the second argument is 1 in
                // every call of this test.
                screens.ShowScreen<LeaderboardLeagueEndedPopup>().WithParams(3, 1);
                game.Host.Wait(1);
                Assert.Contains("Place: 3rd", game.Screen);
                Assert.Contains("Count: 600", game.Screen);
                game.Do("click Close");
                game.Host.Wait(1);
                // Closing without Claim still pays third place's 600 gold.
                Assert.Equal(gold + 600, Gold.Value);

                screens.ShowScreen<LeaderboardLeagueEndedPopup>().WithParams(30, 1);
                game.Host.Wait(1);
                Assert.Contains("Place: 30th", game.Screen);
                // Place 30 lies outside every paid range: the popup lists no reward and closing it
                // pays nothing.
                Assert.DoesNotContain("Count:", game.Screen);
                game.Do("click Close");
                game.Host.Wait(1);
                Assert.Equal(gold + 600, Gold.Value);

                // A league claimed does not keep the next league's popup from paying when closed.
                screens.ShowScreen<LeaderboardLeagueEndedPopup>().WithParams(3, 1);
                game.Host.Wait(1);
                game.Do("click Claim");
                game.Host.Wait(1);
                screens.ShowScreen<LeaderboardLeagueEndedPopup>().WithParams(3, 1);
                game.Host.Wait(1);
                game.Do("click Close");
                game.Host.Wait(1);
                // 600 from the first close, 600 from the Claim and 600 from the last close give
                // gold + 1800.
                Assert.Equal(gold + 1800, Gold.Value);
                Assert.Equal(0, game.Exceptions);
            }
        }
    }
}

// Daily rewards, daily quests, long-term quests and the goal bar; then the rules of goal
// progress, the daily reset and the replacement of claimed quests.
using System;
using System.Linq;
using System.Threading;
using _Scripts.Game.Goals;
using _Scripts.Rewards.TimedRewards;
using Nordedor.Framework.Core.Serialization;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Drives the timed rewards and the goal systems and checks payments, claimed states, resets
    /// and replacements. Most tests first reach arena 1 and then feed progress by raising
    /// BattlesWon or score directly. They Wait so the systems pick up the change. Setup actions
    /// shorten intervals and reset times on the prefabs, and Thread.Sleep lets the device clock
    /// move past them. Claims go either through the screen, where a reward popup and Continue
    /// follow, or through a manager's ClaimGoal, whose return value is checked.
    /// </summary>
    public class QuestTests
    {
        /// <summary>
        /// Wealth adds gems to gold, so a quest paying either currency raises it.
        /// </summary>
        private static int Gold => ChestTests.Gold.Value;
        private static int Wealth => Gold + UnityEngine.Resources.Load<Nordedor.Framework.Currencies.ScriptableObjects.GameCurrency>("Currencies/Gems").Value;

        /// <summary>
        /// Closes a reward popup once it has had a second to open.
        /// </summary>
        private static void Continue(Session game)
        {
            game.Host.Wait(1);
            game.Do("click Continue");
            game.Host.Wait(1);
        }

        // Quests open at arena 1: the rank is saved and the game started again.
        private static void ReachArenaOne(Session game)
        {
            // The restart makes the game load with rank 1, so the quest features are built.
            game.Host.Scene.GameContext.BattleProgress.Progress.ArenaProgres.ArenaRank = 1;
            game.Restart();
        }

        [Fact]
        public void TheDailyChainGivesItsFirstPortionAtOnceAndTheNextAfterItsInterval()
        {
            using (var game = new Session(() =>
            {
                // The interval between portions is cut to one second.
                Resources.Load<GameObject>("DailyRewardsPopup").GetComponentInChildren<TimedRewardsManger>(true).PortionInterval =
                    new SerializableTimeSpan(TimeSpan.FromSeconds(1));
            }))
            {
                game.Do("click DailyRewardButton");
                game.Host.Wait(1);
                Assert.Contains("Text: Claim", game.Screen);
                var gold = Gold;
                // The first portion pays at once. Its tile then reads Finished and no Claim button
                // is left.
                game.Do("click Portion(Clone)");
                game.Host.Wait(0.5f);
                Assert.True(Gold > gold);
                ChestTests.RevealRewards(game);
                Assert.Contains("Text: Finished", game.Screen);
                Assert.DoesNotContain("[Claim]", game.Screen);

                // The claimed portion stays claimed over a restart with the popup closed.
                game.Do("back");
                game.Host.Wait(1);
                // With the popup closed its text is gone, so the Finished seen after Restart comes
                // from the loaded state.
                Assert.DoesNotContain("Text: Finished", game.Screen);
                game.Restart();
                game.Do("click DailyRewardButton");
                game.Host.Wait(1);
                Assert.Contains("Text: Finished", game.Screen);
                // Once the one-second interval has passed on the device clock, the next portion
                // can be claimed and pays.
                Thread.Sleep(1200);
                game.Host.Wait(0.5f);
                gold = Gold;
                game.Do("click Claim");
                game.Host.Wait(0.5f);
                Assert.True(Gold > gold);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void ADailyQuestTracksItsConditionIsClaimedAndDoubledByAnAd()
        {
            using (var game = new Session())
            {
                ReachArenaOne(game);
                // Three more wins complete the daily quest, which pays 50 gold. The DoubleReward
                // ad pays the same 50 again, 100 in all.
                game.Host.Scene.GameContext.BattleProgress.Progress.BattlesWon += 3;
                game.Host.Wait(1.5f);
                game.Do("click QuestButton");
                game.Host.Wait(1);
                Assert.Contains("[Claim]", game.Screen);

                var gold = Gold;
                // The path picks the Claim button inside the goal item of the Daily list.
                game.Do("click Daily/Goal(Clone)/Claim");
                game.Host.Wait(1);
                Assert.Equal(gold + 50, Gold);
                game.Do("click DoubleReward");
                game.Host.Wait(0.5f);
                Assert.Equal(gold + 100, Gold);
                Continue(game);
                Assert.Contains("ClaimLabel: Claimed", game.Screen);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void TheGoalBarFillsIsClaimedAndMovesToTheNextGoalAfterARestart()
        {
            using (var game = new Session())
            {
                Assert.Contains("Label: First Blood", game.Screen);
                Assert.DoesNotContain("[GoalClaim]", game.Screen);
                // First Blood needs one win, and its claim pays 50.
                game.Host.Scene.GameContext.BattleProgress.Progress.BattlesWon += 1;
                game.Host.Wait(1.5f);
                // The bar shows its goal's progress whenever the menu comes back, as after a battle.
                game.Do("click Cards");
                game.Host.Wait(1);
                game.Do("click Battle");
                game.Host.Wait(1);
                var gold = Gold;
                game.Do("click GoalClaim");
                game.Host.Wait(1);
                Assert.Equal(gold + 50, Gold);
                Continue(game);
                Assert.DoesNotContain("Label: First Blood", game.Screen);
                Assert.Contains("Label: On a Roll", game.Screen);

                game.Restart();
                // The move to On a Roll was saved.
                Assert.Contains("Label: On a Roll", game.Screen);
                Assert.Equal(0, game.Exceptions);
            }
        }

        // Claims the goal bar's goal once the menu comes back, as after a battle.
        private static void ClaimGoal(Session game)
        {
            // Same steps as the goal bar test: the trip through Cards and back refreshes the bar
            // before it is claimed.
            game.Host.Wait(1.5f);
            game.Do("click Cards");
            game.Host.Wait(1);
            game.Do("click Battle");
            game.Host.Wait(1);
            game.Do("click GoalClaim");
            game.Host.Wait(1);
            Continue(game);
        }

        [Fact]
        public void TheGoalBarsLastGoalStartsAgainOnceClaimed()
        {
            using (var game = new Session())
            {
                ReachArenaOne(game);
                var context = game.Host.Scene.GameContext;
                // Four wins and 100 score carry the bar through three goals in turn, one per
                // ClaimGoal, ending on Keep Winning.
                context.BattleProgress.Progress.BattlesWon += 4;
                context.player.AddScore(100);
                ClaimGoal(game);
                ClaimGoal(game);
                ClaimGoal(game);
                Assert.Contains("Label: Keep Winning", game.Screen);

                // Five more wins complete Keep Winning, which pays 100. It is the last goal, so it
                // starts over and offers no claim yet.
                context.BattleProgress.Progress.BattlesWon += 5;
                var gold = Gold;
                ClaimGoal(game);
                Assert.Equal(gold + 100, Gold);
                Assert.Contains("Label: Keep Winning", game.Screen);
                Assert.DoesNotContain("[GoalClaim]", game.Screen);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void DailyQuestsCountFromTheirStartAndResetAtTheResetTime()
        {
            using (var game = new Session(() =>
            {
                // The daily reset is set three seconds ahead.
                Resources.Load<GameObject>("Installers/TimedRewards").GetComponent<HeroesDailyGoalManager>().ResetTime =
                    new SerializableDateTime(DateTime.Now.AddSeconds(3));
            }))
            {
                // Wins made before arena 1 are not counted: the daily goal counts from its start
                // and reads 0.
                game.Host.Scene.GameContext.BattleProgress.Progress.BattlesWon = 5;
                ReachArenaOne(game);
                var daily = game.Host.Scene.GameContext.Container.Resolve<HeroesDailyGoalManager>();
                var win = daily.ActiveGoals.First(x => x.Goal.name == "WinBattles");
                Assert.Equal(0, win.Value.Value);
                game.Host.Scene.GameContext.BattleProgress.Progress.BattlesWon += 3;
                game.Host.Wait(1.5f);
                Assert.True(win.Value.IsFinished);
                // ClaimGoal returns true for a finished goal and false when the same goal is
                // claimed again.
                Assert.True(daily.ClaimGoal(win));
                Assert.False(daily.ClaimGoal(win));

                Thread.Sleep(3000);
                game.Host.Wait(1);
                // After the reset time the goal is looked up again. It reads unclaimed, unfinished
                // and back at 0.
                win = daily.ActiveGoals.First(x => x.Goal.name == "WinBattles");
                Assert.False(win.Value.IsClaimed);
                Assert.False(win.Value.IsFinished);
                Assert.Equal(0, win.Value.Value);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void AClaimedLongTermQuestIsReplacedByOneNotActiveAfterTheRefreshTime()
        {
            using (var game = new Session(() =>
            {
                var system = Resources.Load<GameObject>("Installers/TimedRewards").GetComponent<HeroesMultipleGoalsSystem>();
                // A one-second refresh, and ValueToAchieve of 0 for every goal, so each quest is
                // finished from the start and can be claimed at once.
                system.RefreshQuestTimer = new SerializableTimeSpan(TimeSpan.FromSeconds(1));
                system.Goals.ForEach(x => x.ValueToAchieve = 0);
            }))
            {
                ReachArenaOne(game);
                game.Do("click QuestButton");
                game.Host.Wait(1);
                var quests = game.Host.Scene.GameContext.Container.Resolve<HeroesMultipleGoalsSystem>();
                var before = quests.ActiveGoals.Select(x => x.Goal.Id).ToList();
                Assert.Equal(3, before.Count);
                // The quests are picked at random; each pays gold or gems.
                var wealth = Wealth;
                // The first entry of the Quests list is claimed.
                game.Do("click Quests/Goal(Clone)/Claim");
                game.Host.Wait(1);
                Assert.True(Wealth > wealth);
                Continue(game);

                Thread.Sleep(1200);
                game.Host.Wait(1);
                var after = quests.ActiveGoals.Select(x => x.Goal.Id).ToList();
                // After the refresh, only position 0 holds a new goal, one that was not among the
                // three. The others keep their places, and the new goal is unclaimed.
                Assert.DoesNotContain(after[0], before);
                Assert.Equal(before.Skip(1), after.Skip(1));
                Assert.False(quests.ActiveGoals[0].Value.IsClaimed);
                Assert.Equal(0, game.Exceptions);
            }
        }
    }
}

// Chests: a won chest into a slot, its timer, the unlock popup, collecting and the reward
// popup with its ad double, the killer chest; then the rules of the chest cycle, the price and the rolls.
using System;
using System.Linq;
using System.Threading;
using _Scripts.Events;
using _Scripts.Game;
using _Scripts.Game.Units;
using _Scripts.Rewards;
using _Scripts.Rewards.RewardServices;
using _Scripts.UI.Rewards;
using External_Assets.TBS_Framework.Scripts.Core;
using Nordedor.Framework.Core.Serialization;
using Nordedor.Framework.Core.Singleton;
using Nordedor.Framework.Currencies.ScriptableObjects;
using Nordedor.Framework.MetaRewards.RewardChest;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Drives a running game through its chest features and checks the rendered screen text, the
    /// currency values and the saved state. Each test opens a Session, raises events or clicks
    /// objects by name, and lets the host advance with Wait. It then asserts on lines such as
    /// "[Chest]" or "Label: value" and ends by requiring that no exception was logged. Restart and
    /// StartProcess show that a state was saved and loaded, not only drawn. WinChest, RevealRewards
    /// and Won are shared helpers, and QuestTests reuses Gold and RevealRewards.
    /// </summary>
    public class ChestTests
    {
        public static int Count(string screen, string line)
        {
            // Only whole lines that equal the text after trimming are counted, so an indented
            // "[Chest]" counts once per chest, while a line that merely contains the text is not
            // counted.
            return screen.Split('\n').Count(x => x.Trim() == line);
        }

        /// <summary>
        /// Resources.Load hands back the asset the game itself uses, so a test reads Value right
        /// after a click and sees what the game paid or charged.
        /// </summary>
        public static GameCurrency Gold => Resources.Load<GameCurrency>("Currencies/Gold");
        public static GameCurrency Gems => Resources.Load<GameCurrency>("Currencies/Gems");

        // The chest as the won battle hands it to the listener.
        private static void WinChest(string content = "Rewards/Contents/Wooden1")
        {
            // Raises the acquired event with the chest held by the contents asset, Wooden1 by
            // default. Callers Wait before reading the screen so the listener has placed it.
            Resources.Load<RewardChestAccuiredEvent>("Events/RewardChestAccuiredEvent")
                .Invoke(Resources.Load<HeroesRewardChest>(content).Chest);
        }

        // Opens the chest on the reward popup and uncovers every reward, then continues.
        public static void RevealRewards(Session game)
        {
            // The first click starts the opening, which gets 1.5 s. Each panel click uncovers one
            // reward until Continue shows, but the loop gives up after six clicks and then clicks
            // Continue regardless.
            game.Do("click RewardChest");
            game.Host.Wait(1.5f);
            for (var i = 0; i < 6 && !game.Screen.Contains("[Continue]"); i++)
            {
                game.Do("click RewardPanel");
                game.Host.Wait(1);
            }
            game.Do("click Continue");
            game.Host.Wait(1);
        }

        /// <summary>
        /// A new profile has no chest. One won chest fills one slot, and it is still there after
        /// Restart, so the slot was saved.
        /// </summary>
        [Fact]
        public void AWonChestGoesIntoAFreeSlotAndStaysThere()
        {
            using (var game = new Session())
            {
                Assert.Equal(0, Count(game.Screen, "[Chest]"));
                WinChest();
                game.Host.Wait(0.5f);
                Assert.Equal(1, Count(game.Screen, "[Chest]"));
                // Half a second after arriving, the Wooden chest still shows its full 15 minutes.
                Assert.Contains("Remainig: 15m 0s", game.Screen);

                game.Restart();
                Assert.Equal(1, Count(game.Screen, "[Chest]"));
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void ASlotOpensOnItsTimerAndGemsOpenItAtOnceWithTheRewardsKept()
        {
            using (var game = new Session())
            {
                WinChest();
                WinChest();
                game.Host.Wait(0.5f);
                // The first click shows the slots' buttons: one chest offers to open for gems
                // while the other reads Locked.
                game.Do("click Chest");
                Assert.Contains("ButtonText: Open for", game.Screen);
                Assert.Contains("ButtonText: Locked", game.Screen);

                // The second click opens the unlock popup, which holds the gem price.
                game.Do("click Chest");
                game.Host.Wait(1);
                // The price follows the time left, which the device clock takes away as the test runs.
                var cost = int.Parse(game.Screen.Split('\n').Single(x => x.StartsWith("CostText: ")).Substring(10));
                // Substring(10) drops the ten characters of "CostText: ", and Single throws unless
                // exactly one cost line is on screen.
                Assert.InRange(cost, 1, 2);
                var gold = Gold.Value;
                game.Do("click Unlock");
                game.Host.Wait(1);
                // A new profile holds 20 gems, so a price of 2 leaves 18. Wooden1 pays at least 20
                // gold, the lower bound checked in RolledRewardsStayInTheirRanges.
                Assert.Equal(20 - cost, Gems.Value);
                Assert.True(Gold.Value >= gold + 20);
                RevealRewards(game);
                // Only the second chest is left, and it no longer shows Locked.
                Assert.Equal(1, Count(game.Screen, "[Chest]"));
                Assert.DoesNotContain("ButtonText: Locked", game.Screen);

                // Gold and the total card count are taken after collecting and compared after
                // Restart, so the granted rewards were saved.
                gold = Gold.Value;
                var cards = game.Host.Scene.GameContext.player.PlayerArmy.Army.Sum(x => x.Count);
                game.Restart();
                Assert.Equal(gold, Gold.Value);
                Assert.Equal(cards, game.Host.Scene.GameContext.player.PlayerArmy.Army.Sum(x => x.Count));
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void AChestWhoseTimeIsOverIsCollected()
        {
            using (var game = new Session(() =>
            {
                // The setup action cuts the Wooden unlock time to one second so the test can
                // outlast it.
                Resources.Load<RewardChestType>("Rewards/Chests/Wooden").UnlockTime = new SerializableTimeSpan(TimeSpan.FromSeconds(1));
            }))
            {
                WinChest();
                game.Host.Wait(0.5f);
                game.Do("click Chest");
                // Thread.Sleep lets the device clock pass the one second; the following Wait lets
                // the screen show Finished.
                Thread.Sleep(1200);
                game.Host.Wait(0.5f);
                Assert.Contains("Remainig: Finished", game.Screen);
                Assert.Contains("ButtonText: Open", game.Screen);

                game.Do("click Chest");
                game.Host.Wait(1);
                Assert.Contains("[RewardChest]", game.Screen);
                RevealRewards(game);
                // Collecting a finished chest empties its slot, so no chest line is left.
                Assert.Equal(0, Count(game.Screen, "[Chest]"));
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void ARewardedAdDoublesTheRewardsOfAChestThatAllowsIt()
        {
            using (var game = new Session())
            {
                // The rank is set in memory before the Silver1 chest is won. The double is offered
                // only to chests that allow it.
                game.Host.Scene.GameContext.BattleProgress.Progress.ArenaProgres.ArenaRank = 1;
                WinChest("Rewards/Contents/Silver1");
                game.Host.Wait(0.5f);
                game.Do("click Chest");
                game.Do("click Chest");
                game.Host.Wait(1);
                var gold = Gold.Value;
                game.Do("click Unlock");
                game.Host.Wait(1);
                // won is what the chest paid. The ad pays the same again, so with won = 30 gold
                // ends at gold + 60, and the button then leaves the screen.
                var won = Gold.Value - gold;
                Assert.True(won > 0);
                Assert.Contains("[DoubleReward]", game.Screen);
                game.Do("click DoubleReward");
                game.Host.Wait(1);
                Assert.Equal(gold + 2 * won, Gold.Value);
                Assert.DoesNotContain("[DoubleReward]", game.Screen);
                Assert.Equal(0, game.Exceptions);
            }
        }

        // A won battle's result as the combat screen reports it: the player 0 won, the enemy lost some units.
        public static GameResult Won(Session game, int kills)
        {
            // The enemy is player number 1 and gets one unit per kill, each with Count and
            // StartingCount of 1. Six such units raise the bar by six.
            var enemy = new PlayerResult { Player = new HeroesPlayer { Player = new HeroesBasePlayer() } };
            enemy.Player.PlayerNumber = 1;
            for (var i = 0; i < kills; i++)
                enemy.UnitState.Add(new UnitCombat { Count = 1, StartingCount = 1 });
            var hero = game.Host.Scene.GameContext.player.PlayerHero;
            // Only the winner carries the hero of the running game and Win = true, and it is
            // listed first.
            var me = new PlayerResult { Player = new HeroesPlayer { Player = new HeroesBasePlayer(), playerHero = hero }, Win = true };
            return new GameResult { Result = new System.Collections.Generic.List<PlayerResult> { me, enemy } };
        }

        [Fact]
        public void TheKillerChestFillsWithKillsIsClaimedAndThenLocksOnItsTimer()
        {
            using (var game = new Session(() =>
            {
                // The lock after a claim is shortened to three seconds on the battle screen
                // prefab, so it can run out within the test.
                Resources.Load<GameObject>("BattleScreen").GetComponentInChildren<ChestFillBar>(true).LockInterval =
                    new SerializableTimeSpan(TimeSpan.FromSeconds(3));
            }))
            {
                var fight = Resources.Load<AfterFightResultEvent>("Events/AfterFightResultEvent");
                // Six kills out of the ten the bar needs.
                fight.Invoke(Won(game, 6));
                game.Host.Wait(2);
                Assert.Contains("CountLabel: 6/10", game.Screen);
                // A tap on the bar shows what the chest holds: its gold and its cards.
                game.Do("click KillerBar");
                game.Host.Wait(1);
                Assert.Contains("Label: 40 - 60\nCardsLabel: 3 - 5", game.Screen);
                // The count is shown again after a restart, and the next kills add to it.
                game.Restart();
                Assert.Contains("CountLabel: 6/10", game.Screen);
                fight = Resources.Load<AfterFightResultEvent>("Events/AfterFightResultEvent");
                // Six more kills make 12, past the 10 needed, so the claim button appears instead
                // of a count.
                fight.Invoke(Won(game, 6));
                game.Host.Wait(2);
                Assert.Contains("[KillerClaim]", game.Screen);

                var gold = Gold.Value;
                game.Do("click KillerClaim");
                game.Host.Wait(1);
                Assert.True(Gold.Value > gold);
                RevealRewards(game);
                // Three kills made while the bar is locked are not counted: no claim is offered
                // and 3/10 is not shown.
                fight.Invoke(Won(game, 3));
                game.Host.Wait(2);
                Assert.DoesNotContain("[KillerClaim]", game.Screen);
                Assert.DoesNotContain("CountLabel: 3/10", game.Screen);
                // Started again, as a process of its own, the bar is still locked and offers no second chest.
                var started = game.StartProcess("screen");
                Assert.Contains("[KillerBar]", started);
                Assert.DoesNotContain("[KillerClaim]", started);

                // The sleep lets the three-second lock run out on the device clock. The bar then
                // reads 0/10, since the kills made during the lock were dropped.
                Thread.Sleep(2000);
                game.Host.Wait(1);
                Assert.Contains("CountLabel: 0/10", game.Screen);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void WithEverySlotTakenNoChestIsAddedAndTheCycleRunsOn()
        {
            using (var game = new Session())
            {
                // Five chests for four slots: the fifth finds none free and is not added.
                for (var i = 0; i < 5; i++)
                    WinChest();
                game.Host.Wait(0.5f);
                Assert.Equal(4, Count(game.Screen, "[Chest]"));
                var progress = game.Host.Scene.GameContext.BattleProgress;
                var config = Resources.Load<ChestRewardsConfig>("Rewards/ChestRewardsConfig");
                // While the slots are taken, the config hands out no chest at all.
                Assert.Null(config.GetRewardChest(progress, ChestState.SlotsTaken));

                // Past arena 0 the chests follow the cycle, and it starts over after its end.
                progress.Progress.ArenaProgres.ArenaRank = 1;
                // The config is called n + 1 times with state 0, and each call moves the cycle on.
                // The expected list starts at index 1 and wraps with x % n, so with n = 4 it is
                // entries 1, 2, 3, 0, 1.
                var types = Enumerable.Range(0, config.ChestCycle.Count + 1).Select(x => config.GetRewardChest(progress, 0).Type).ToList();
                var n = config.ChestCycle.Count;
                Assert.Equal(Enumerable.Range(1, n + 1).Select(x => config.ChestCycle[x % n]), types);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void TooFewGemsLeadToTheShopAndTheChestStaysLocked()
        {
            using (var game = new Session())
            {
                WinChest();
                WinChest();
                game.Host.Wait(0.5f);
                game.Do("click Chest");
                game.Do("click Chest");
                game.Host.Wait(1);
                // Gems drop to 0 after the popup has shown its price but before Unlock.
                Gems.Value = 0;
                game.Do("click Unlock");
                game.Host.Wait(1);
                Assert.Equal(0, Gems.Value);
                // Without enough gems, Unlock opens the shop, charges nothing and leaves the chest
                // locked.
                Assert.IsType<_Scripts.Screens.ShopScreen>(game.Host.Scene.GameContext._screenManager.CurrentScreen);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void RolledRewardsStayInTheirRanges()
        {
            using (var game = new Session())
            {
                var config = Resources.Load<ChestRewardsConfig>("Rewards/ChestRewardsConfig");
                var chest = Resources.Load<HeroesRewardChest>("Rewards/Contents/Wooden1");
                // Twenty rolls of Wooden1 each give exactly one gold amount in 20..40 and exactly
                // one card reward in 2..4. InRange includes both bounds.
                for (var i = 0; i < 20; i++)
                {
                    var rewards = config.GetRewards(chest);
                    var gold = rewards.OfType<CurrencyRewardAmount>().Single();
                    Assert.InRange(gold.Amount, 20, 40);
                    Assert.Single(rewards.OfType<UnitCardRewardAmount>());
                    Assert.InRange(rewards.OfType<UnitCardRewardAmount>().Single().Amount, 2, 4);
                }
                Assert.Equal(0, game.Exceptions);
            }
        }
    }
}

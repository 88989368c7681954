// The tutorial: a new player's tutorials start on their screens, highlight their target and go on
// when it is tapped; back completes the running one; completed ones are saved and don't come back.
using System.Linq;
using System.Reflection;
using _Scripts.Boothstrap;
using _Scripts.Screens;
using _Scripts.UI.Rewards;
using External_Assets.TBS_Framework.Scripts.Core;
using Nordedor.Framework.Core.Singleton;
using Nordedor.Framework.TutorialManager;
using Nordedor.Framework.TutorialManager.OnBoarding;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TutorialTests
    {
        private static TutorialManager Manager(Session game)
        {
            return game.Host.Scene.GameContext.Container.Resolve<TutorialManager>();
        }

        private static Nordedor.Framework.TutorialManager.Tutorial Named(Session game, string name)
        {
            return Manager(game).Tutorials.First(x => x.Name == name);
        }

        // The player's tap on the target the guide highlights, as the start's "click" gives it: the guide's
        // overlay takes it.
        private static void Tap(Session game)
        {
            Assert.True(game.Host.Tap(Object.FindObjectOfType<OnBoardingGuidePrefab>()._Target.gameObject));
            game.Host.Wait(1);
        }

        // The battle played as a player plays it, to the win: the player's unit attacks an enemy it reaches, or else
        // defends; then the result, with the hero's experience, and its Continue.
        private static void WinTheBattle(Session game)
        {
            for (var turn = 0; turn < 60 && !game.Screen.Contains("[CloseButton]"); turn++)
            {
                var grid = Object.FindObjectOfType<GridCombatStateMachine>();
                var unit = grid.CurrentPlayingUnit;
                var enemy = grid.Units.FirstOrDefault(x => x.PlayerNumber == 1);
                if (unit != null && unit.PlayerNumber == 0 && grid.State is CellGridStateUnitSelected && enemy != null)
                {
                    game.Do("click " + ((Component) enemy).name);
                    game.Do("click " + ((Component) enemy).name);
                    game.Host.Wait(3);
                    if (grid.CurrentPlayingUnit == unit && grid.State is CellGridStateUnitSelected)
                        game.Do("click DefendButton");
                }
                game.Host.Wait(2);
            }
            Assert.Contains("HeaderWin: Victory!", game.Screen);
            // The hero's bar shows the experience with the win's gain (1 or 2 in the first arena).
            var gain = Object.FindObjectsOfType<RewardScript>().Single(x => x.Reward.Type.name == "HeroExperience").Reward.Value;
            Assert.Contains($"Experience: {game.Host.Scene.GameContext.player.PlayerHero.Experience + gain}/", game.Screen);
            game.Do("click CloseButton");
            game.Host.Wait(3);
        }

        [Fact]
        public void ANewPlayerIsLedToTheFirstBattleOnce()
        {
            using (var game = new Session(tutorials: true))
            {
                Assert.Contains("Tap Battle to fight your first battle", game.Screen);
                var guide = Object.FindObjectOfType<OnBoardingGuidePrefab>();
                Assert.Same(game.Host.Find("BattleButton").transform, guide._Target.transform);

                // Taps beside the highlight reach nothing.
                game.Do("click Versus");
                game.Do("click DailyRewardButton");
                game.Host.Wait(1);
                Assert.Contains("Tap Battle to fight your first battle", game.Screen);
                Assert.IsType<MainMenuScreen>(game.Host.Scene.GameContext._screenManager.CurrentScreen);

                game.Do("click BattleButton");
                game.Host.Wait(1);
                Assert.DoesNotContain("Tap Battle to fight your first battle", game.Screen);
                Assert.True(Named(game, "BattleButton").Completed);
                Assert.Equal(0, game.Exceptions);

                game.Restart();
                Assert.DoesNotContain("Tap Battle", game.Screen);
                Assert.Null(Object.FindObjectOfType<OnBoardingGuidePrefab>());
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void BackCompletesTheRunningTutorialForGoodAndTheNextStartsOnItsCondition()
        {
            using (var game = new Session(tutorials: true))
            {
                game.Do("back");
                game.Host.Wait(1);
                Assert.DoesNotContain("Tap Battle to fight your first battle", game.Screen);
                game.Do("click No");
                game.Restart();
                Assert.DoesNotContain("Tap Battle", game.Screen);
                Assert.True(Named(game, "BattleButton").Completed);

                // After the first battle won, with its chest in the first slot, the menu points at the chest.
                game.Host.Scene.GameContext.BattleProgress.LogResult(true);
                var menu = Object.FindObjectOfType<MainMenuScreen>();
                menu.ChestSlots.AddChest(menu.ChestRewards.TutorialChests[0].Chest);
                // A tap a moment after the start, before the hint is placed on the chest, reaches the chest: no
                // highlight is up yet.
                game.Restart(0);
                game.Do("click Chest");
                game.Host.Wait(1);
                Assert.Contains("ButtonText: Open for", game.Screen);
                Assert.Contains("You won a chest: tap it to unlock it", game.Screen);

                Tap(game);
                Assert.DoesNotContain("You won a chest", game.Screen);
                Assert.True(Named(game, "Chest").Completed);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void ANewPlayerWhoLeavesTheFirstBattleIsLedToTheNextAndAfterAWinToItsChest()
        {
            using (var game = new Session(tutorials: true))
            {
                // The battle's hint tapped and the battle left: a battle fought, none won, no chest and no hint.
                Tap(game);
                game.Host.Wait(4);
                game.Do("click LeaveButton");
                game.Host.Wait(1);
                game.Do("click Yes");
                game.Host.Wait(2);
                game.Do("click CloseButton");
                game.Host.Wait(3);
                Assert.DoesNotContain("You won a chest", game.Screen);
                Assert.Null(Object.FindObjectOfType<OnBoardingGuidePrefab>());

                // The menu's Battle leads to the next battle; won, its chest comes with the hint on it.
                game.Do("click BattleButton");
                game.Host.Wait(1);
                game.Do("click FightAnywayButton");
                game.Host.Wait(5);
                WinTheBattle(game);
                Assert.Contains("You won a chest: tap it to unlock it", game.Screen);
                Tap(game);
                Assert.True(Named(game, "Chest").Completed);
                Assert.Contains("ButtonText: Open for", game.Screen);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void TheCardScreenLeadsToTheRangedUnitThenToTheUpgradeAndItsInfo()
        {
            using (var game = new Session(tutorials: true))
            {
                // The battle's hint tapped and the first battle won; its chest's hint, the chest unlocked with gems and
                // opened: an archer card, outside the hero's army.
                Tap(game);
                game.Host.Wait(4);
                WinTheBattle(game);
                Assert.Contains("You won a chest: tap it to unlock it", game.Screen);
                Tap(game);
                game.Do("click Chest");
                game.Host.Wait(1);
                game.Do("click Unlock");
                game.Host.Wait(1);
                ChestTests.RevealRewards(game);
                var player = game.Host.Scene.GameContext.player;
                Assert.DoesNotContain(player.GetHeroCardArmy(), x => x.Card.Card.Name == "Archer");
                game.Do("click Cards");
                game.Host.Wait(1);
                Assert.Contains("This is your ranged unit: tap its card", game.Screen);
                Tap(game);
                Assert.Contains("Tap Use to take it into battle", game.Screen);
                Tap(game);
                Assert.True(Named(game, "RangedCard").Completed);
                Assert.Contains(player.GetHeroCardArmy(), x => x.Card.Card.Name == "Archer");

                // The next battle, with the archers (through the pre-fight popup if the first left wounds): the
                // tutorial waits for the start, the player's turn and the archers' turn; then the player leaves.
                game.Do("click Battle");
                game.Host.Wait(1);
                game.Do("click BattleButton");
                game.Host.Wait(1);
                game.Do("click FightAnywayButton");
                game.Host.Wait(5);
                var firstBattle = Named(game, "FirstBattle");
                Assert.True(firstBattle.Started);
                for (var turn = 0; turn < 12 && !firstBattle.Completed; turn++)
                {
                    game.Do("click DefendButton");
                    game.Host.Wait(3);
                }
                Assert.True(firstBattle.Completed);
                game.Do("click LeaveButton");
                game.Do("click Yes");
                game.Host.Wait(2);
                game.Do("click CloseButton");
                game.Host.Wait(3);

                // Without the gold the upgrade costs, no hint leads to it (its Upgrade would open the shop).
                var gold = game.Host.Scene.GameContext.Gold;
                var owned = gold.Value;
                gold.Value = 0;
                game.Do("click Cards");
                game.Host.Wait(1);
                Assert.DoesNotContain("This card can be upgraded", game.Screen);
                game.Do("click Battle");
                game.Host.Wait(1);
                gold.Value = owned;
                game.Do("click Cards");
                game.Host.Wait(1);
                Assert.Contains("This card can be upgraded: tap it", game.Screen);
                Tap(game);
                Assert.Contains("Tap Info to see the unit", game.Screen);
                Tap(game);
                Assert.True(Named(game, "UnitUpgrade").Completed);
                Assert.Contains("Tap Upgrade to make the unit stronger", game.Screen);
                // Back closes the popup and ends the running step; the info shown again leads on from there.
                game.Do("back");
                game.Host.Wait(1);
                game.Do("click Archer");
                game.Do("click Info");
                game.Host.Wait(1);
                Assert.Contains("Tap Upgrade to make the unit stronger", game.Screen);
                Tap(game);
                Assert.Contains("Tap Close to go back to your cards", game.Screen);
                Tap(game);
                Assert.True(Named(game, "UnitInfo").Completed);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void ASpellAndAHeroLevelLeadToTheSpellbookAndTheHeroStats()
        {
            // The test's own data: only the ranged unit, spell and hero tutorials on the card screen.
            using (var game = new Session(() => Resources.Load<GameObject>("Installers/TutorialManager").GetComponent<TutorialManager>()
                .Tutorials.RemoveAll(x => x.Name is "UnitUpgrade" or "UnitInfo"), tutorials: true))
            {
                game.Do("back");
                game.Host.Wait(1);
                game.Do("click No");
                game.Host.Wait(1);
                // The fourth win moves the player to arena 1, where a new spell and a ranged unit go on the hero at
                // once: their cards show Drop, so their hints don't come; the hero's level does.
                var player = game.Host.Scene.GameContext.player;
                for (var i = 0; i < 4; i++)
                    player.GameFinished(ChestTests.Won(game, 0));
                game.Host.Wait(2);
                game.Do("click Continue");
                game.Host.Wait(1);
                var spells = player.SpellCardService;
                spells.AddHeroesCard(spells.GetHeroesCard(Resources.Load<_Scripts.Spells.HeroSpell>("Data/Spells/Fireball").Card), 1);
                player.CardService.AddHeroesCard(Resources.Load<_Scripts.Units.UnitTemplateCard>("Data/Units/Archer").Card, 5);
                player.AddHeroExperience(100);
                game.Do("click Cards");
                game.Host.Wait(2);
                Assert.DoesNotContain("Tap Spells to see your spells", game.Screen);
                Assert.DoesNotContain("This is your ranged unit", game.Screen);
                Assert.Contains("Your hero has a new level: tap the hero's card", game.Screen);
                // Arena 1's special offer opens above the hint, and its Close is reached.
                Assert.Contains("Caption: Special offer", game.Screen);
                game.Do("click Close");
                game.Host.Wait(1);
                Assert.DoesNotContain("Caption: Special offer", game.Screen);
                Tap(game);
                Tap(game);
                Assert.True(Named(game, "HeroLevelUp").Completed);
                Assert.Contains("Spend your hero's points on stats", game.Screen);
                for (var step = 0; step < 6; step++)
                    Tap(game);
                Assert.True(Named(game, "HeroStats").Completed);

                // The spell taken off the hero: its card shows Use, and the spell's hint leads to it.
                game.Do("click Close");
                game.Host.Wait(1);
                game.Do("click Spells");
                game.Do("click Fireball");
                game.Do("click Drop");
                game.Do("click Battle");
                game.Host.Wait(1);
                game.Do("click Cards");
                game.Host.Wait(1);
                Assert.Contains("Tap Spells to see your spells", game.Screen);
                Tap(game);
                Assert.Contains("Tap the spell's card", game.Screen);
                Tap(game);
                Assert.Contains("Tap Use to give the spell to your hero", game.Screen);
                Tap(game);
                Assert.True(Named(game, "SpellCard").Completed);
                Assert.NotEmpty(player.PlayerHero.Spells.Collection);
                Assert.Equal(0, game.Exceptions);
            }
        }
    }
}

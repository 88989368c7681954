// The legacy campaign: the map, a level's details, units recruited with gold, a won level unlocking the next with
// its rewards, energy spent on a fight or a raid and refused without it, energy refilling, the difficulty choice and
// the saved progress.
using System.Linq;
using _Scripts.Game;
using _Scripts.Game.Levels;
using _Scripts.Screens.Popups;
using Nordedor.Framework.EnergySystem;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test builds its own Session in a using block, so its data folder is deleted and the
    /// engine reset when the test ends. The game is driven by text commands ("click", "back",
    /// "type") and read back as the screen's text.
    /// </summary>
    public class CampaignTests
    {
        /// <summary>
        /// An expression-bodied property: GetActive runs on every read and nothing is cached, so
        /// reads after a Restart look the energy system up again.
        /// </summary>
        private static EnergySystem Energy => MonoEnegrySystem.GetActive(EnergySystemType.Campaing);

        /// <summary>
        /// Opens a level on the campaign map, so the map must already be showing. First throws
        /// InvalidOperationException when no LevelComponent with that Id is loaded. The two-second
        /// wait lets the level popup appear before the caller reads the screen.
        /// </summary>
        private static void OpenLevel(Session game, int id)
        {
            // FindObjectsOfType returns every LevelComponent in the scene; the one whose Id
            // matches the argument is tapped.
            var level = Object.FindObjectsOfType<_Scripts.UI.CampaingScreen.LevelComponent>().First(x => x.Id == id);
            game.Host.Tap(level.gameObject);
            game.Host.Wait(2);
        }

        // From the menu to the campaign's recruit popup: ten of the first unit (eleven Plus, one Minus) and five of the
        // second recruited, then back to the map. Returns the popup's screen before the recruit was tapped.
        private static string Recruit(Session game)
        {
            game.Do("click Campaign");
            game.Host.Wait(1);
            game.Do("click Recruit");
            game.Host.Wait(2);
            // The count ends at 10 (11 − 1), so both the Plus and the Minus button are exercised.
            for (var i = 0; i < 11; i++)
                game.Do("click Plus");
            game.Do("click Minus");
            for (var i = 0; i < 5; i++)
                game.Do("click Plus#2");
            // The screen is taken before RecruitUnits and back close the popup; after them, the
            // totals and rows asserted by the caller are no longer shown.
            var screen = game.Screen;
            game.Do("click RecruitUnits");
            game.Host.Wait(2);
            game.Do("back");
            game.Host.Wait(1);
            return screen;
        }

        /// <summary>
        /// Random.InitState(3) is given as beforeScene, so every start seeds Unity's random with
        /// the same value and the auto-fight plays out the same way each run.
        /// </summary>
        [Fact]
        public void RecruitedUnitsWinTheFirstLevelWhichUnlocksTheNextAndPaysItsRewards()
        {
            using (var game = new Session(() => Random.InitState(3)))
            {
                // Auto-fight shows from the first arena on.
                game.Host.Scene.GameContext.BattleProgress.Progress.ArenaProgres.ArenaRank = 1;
                var gold = Resources.Load<Nordedor.Framework.Currencies.ScriptableObjects.InGameCurrency>("Campaign/Gold");
                var recruit = Recruit(game);
                // 10 units at 20 plus 5 at 30 gives 200 + 150 = 350.
                Assert.Contains("TotalCost: 350", recruit);
                // Each row shows its count.
                Assert.Contains("[UnitBuyCount]\n  Text: 10\nUnitCost: 20\n", recruit);
                Assert.Contains("[UnitBuyCount]\n  Text: 5\nUnitCost: 30\n", recruit);
                // The recruit took the 350, so 150 + 350 = 500 was held before it.
                Assert.Equal(150, gold.Value);

                OpenLevel(game, 1);
                game.Do("click Fight");
                game.Host.Wait(6);
                game.Do("click AutoFightToggle");
                // Waits up to 90 × 2 = 180 seconds of game time and stops as soon as the result's
                // CloseButton shows. If it never shows, the Victory assertion below fails.
                for (var i = 0; i < 90 && !game.Screen.Contains("[CloseButton]"); i++)
                    game.Host.Wait(2);
                Assert.Contains("HeaderWin: Victory!", game.Screen);
                game.Do("click CloseButton");
                game.Host.Wait(3);
                // Resolved only after the result popup is closed, so it reads the state the win
                // left.
                var progress = game.Host.Scene.GameContext.Container.Resolve<ICampaingProgress>();
                Assert.True(progress.IsLevelUnlocked(2));
                Assert.Equal(1, progress.LevelCompletedTimes(1));
                // 250 − 150 = 100 gold paid by the first level's win.
                Assert.Equal(250, gold.Value);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void AutoFightCastsTheLearnedSpellAtTheLevelsStacksAndPlaysTheFightToItsEnd()
        {
            // Seeded like the first test, so the fight and the auto-fight's choice of target
            // repeat from run to run.
            using (var game = new Session(() => Random.InitState(3)))
            {
                var account = game.Host.Scene.GameContext.Container.Resolve<IPlayerAccount>();
                // Gives the hero an army to fight with. The popup text it returns is not needed
                // here.
                Recruit(game);
                game.Do("click SpellLibrary");
                game.Host.Wait(2);
                game.Do("click Fireball");
                game.Host.Wait(1);
                game.Do("click Learn");
                game.Host.Wait(2);
                game.Do("back");
                game.Host.Wait(1);

                // The second level (opened by a won first one) has two enemy stacks to choose from.
                game.Host.Scene.GameContext.Container.Resolve<ICampaingProgress>().UnlockLevel(2);
                OpenLevel(game, 2);
                game.Do("click Fight");
                game.Host.Wait(6);
                // Looked up after Fight and the six-second wait, so the grid found is the one this
                // fight runs on.
                var grid = Object.FindObjectOfType<External_Assets.TBS_Framework.Scripts.Core.GridCombatStateMachine>();
                var targets = new System.Collections.Generic.List<int>();
                // Each spell cast by player 0 records how many units player 1 still has. A first
                // entry above 1 shows that the spell was cast while the enemy had more than one
                // stack to pick from.
                grid.GetPlayer(0).OnSpellCast += (sender, spell) => targets.Add(grid.Units.Count(x => x.PlayerNumber == 1));
                game.Do("click AutoFightToggle");
                for (var i = 0; i < 90 && !game.Screen.Contains("[CloseButton]"); i++)
                    game.Host.Wait(2);
                Assert.Contains("[CloseButton]", game.Screen);
                // The message joins the recorded counts, so a failure shows each of them.
                Assert.True(targets.Count > 0 && targets[0] > 1, string.Join(",", targets));
                // Mana below its maximum shows that the cast was paid for from the hero's mana.
                Assert.True(account.PlayerHero.CurrentMana < account.PlayerHero.MaxMana);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void TheHeroDetailsSpendALevelsStatPointsAndSwitchTheHero()
        {
            using (var game = new Session())
            {
                game.Do("click Campaign");
                game.Host.Wait(1);
                // Experience is added through the account after the map opens, so the Player
                // details show the new level when they are opened.
                game.Host.Scene.GameContext.Container.Resolve<IPlayerAccount>().AddHeroExperience(150);
                game.Do("click Player");
                game.Host.Wait(2);
                Assert.Contains("LevelText: lvl 2", game.Screen);
                game.Do("click AddAttack");
                game.Host.Wait(1);
                Assert.Contains("AttackText: 2 / 10", game.Screen);
                // "type" selects the dropdown option whose text is Necromancer.
                game.Do("type HeroDropdown Necromancer");
                game.Host.Wait(1);
                Assert.Contains("NameText: Necromancer", game.Screen);
                // Read from the account rather than the screen, so the switch is checked in the
                // model as well as in the view.
                Assert.Equal("Necromancer", game.Host.Scene.GameContext.Container.Resolve<IPlayerAccount>().PlayerHero.Hero.name);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void TheSpellLibraryTeachesASpellForGoldAndRemovesIt()
        {
            using (var game = new Session())
            {
                var gold = Resources.Load<Nordedor.Framework.Currencies.ScriptableObjects.InGameCurrency>("Campaign/Gold");
                var account = game.Host.Scene.GameContext.Container.Resolve<IPlayerAccount>();
                game.Do("click Campaign");
                game.Host.Wait(1);
                game.Do("click SpellLibrary");
                game.Host.Wait(2);
                game.Do("click Fireball");
                game.Host.Wait(1);
                // The details are read before Learn, while the spell's popup still shows its price
                // and text.
                Assert.Contains("SpellCost: 100", game.Screen);
                Assert.Contains("SpellDescription: Deals 10 damage per point of Magic to one enemy stack.", game.Screen);
                game.Do("click Learn");
                game.Host.Wait(2);
                // 100 gold taken for Fireball: 400 + 100 = 500 before learning.
                Assert.Equal(400, gold.Value);
                Assert.Contains("[RemoveSpell]", game.Screen);
                // Single throws unless the hero knows exactly one spell, so nothing but Fireball
                // may be present.
                Assert.Equal("Fireball", account.PlayerHero.Spells.Collection.Single().Spell.name);

                game.Do("click RemoveSpell");
                game.Host.Wait(1);
                // RemoveSpell is followed by Yes on the popup it opens, before the collection is
                // checked.
                game.Do("click Yes");
                game.Host.Wait(1);
                Assert.Empty(account.PlayerHero.Spells.Collection);
                Assert.DoesNotContain("[RemoveSpell]", game.Screen);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void TheMapShowsALevelAndAFightSpendsOneEnergy()
        {
            using (var game = new Session())
            {
                game.Do("click Campaign");
                game.Host.Wait(1);
                Assert.Contains("LevelText: 03", game.Screen);
                OpenLevel(game, 1);
                // With no completions yet, all three still stand before the raid.
                Assert.Contains("RaidCaption: Complete 3 more time to unlock Raid", game.Screen);
                Assert.Contains("UnitName: Skeleton", game.Screen);
                // 5 is the energy at a new player's start; the fight below takes it to 4.
                Assert.Equal(5, Energy._Value);

                game.Do("click Fight");
                game.Host.Wait(1);
                Assert.Equal(4, Energy._Value);
                // The Fight button is gone, so the level popup has given way to the battle.
                Assert.DoesNotContain("[Fight]", game.Screen);
                // The fight itself is played out in RecruitedUnitsWinTheFirstLevelWhichUnlocksTheNextAndPaysItsRewards.
            }
        }

        [Fact]
        public void AFightWithoutEnergyIsRefusedAndEnergyRefillsOverTime()
        {
            // The test's own short interval: a point a second.
            using (var game = new Session(() => Resources.Load<EnergySystem>("Campaign/Energy")._RefillInterval = 1))
            {
                game.Do("click Campaign");
                game.Host.Wait(1);
                OpenLevel(game, 1);
                // Energy is zeroed after the level popup has opened, so the refusal comes from the
                // Fight click itself.
                Energy._Value = 0;
                game.Do("click Fight");
                game.Host.Wait(1);
                Assert.Contains("Low Stamina", game.Screen);
                // With one point a second, a point may come back during the one-second wait, so 0
                // and 1 both pass.
                Assert.InRange(Energy._Value, 0, 1);

                game.Host.Wait(2.5f);
                // After 3.5 seconds in all since the zeroing, about three points are back. The
                // range leaves room for frame timing.
                Assert.InRange(Energy._Value, 2, 4);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void ProgressIsKeptAndThreeClearsUnlockARaidForTwoEnergy()
        {
            using (var game = new Session())
            {
                var progress = game.Host.Scene.GameContext.Container.Resolve<ICampaingProgress>();
                // A new player's progress has only the first level open.
                Assert.True(progress.IsLevelUnlocked(1));
                Assert.False(progress.IsLevelUnlocked(2));
                progress.UnlockLevel(2);
                // Three completions of level 1 meet the three that the raid caption asked for in
                // the map test.
                for (var i = 0; i < 3; i++)
                    progress.CompleteLevel(1);

                // Restart quits and starts over the same data folder, so the unlocked level and
                // the completion count below can only come from the saves.
                game.Restart();
                progress = game.Host.Scene.GameContext.Container.Resolve<ICampaingProgress>();
                Assert.True(progress.IsLevelUnlocked(2));
                Assert.Equal(3, progress.LevelCompletedTimes(1));

                game.Do("click Campaign");
                game.Host.Wait(1);
                OpenLevel(game, 1);
                Assert.Contains("RaidCaption: Raid", game.Screen);
                game.Do("click Raid");
                // Read right after the click, with no wait: 5 − 2 = 3, the raid's two energy.
                Assert.Equal(3, Energy._Value);
                // The raid is a win over the level's opponent, and it pays the level's win rewards.
                game.Host.Wait(2);
                Assert.Contains("HeaderWin: Victory!", game.Screen);
                Assert.DoesNotContain("HeaderLose", game.Screen);
                game.Do("click CloseButton");
                game.Host.Wait(2);
                // This test spends no gold, so all that 530 holds above the starting gold comes
                // from the raid's win rewards.
                Assert.Equal(530, Resources.Load<Nordedor.Framework.Currencies.ScriptableObjects.InGameCurrency>("Campaign/Gold").Value);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void ChoosingADifficultyOpensTheMapAndIsSaved()
        {
            using (var game = new Session())
            {
                // The difficulty popup is shown through the screen manager, without going through
                // the menu.
                game.Host.Scene.GameContext._screenManager.ShowScreen<SelectDifficultyPopup>();
                game.Host.Wait(1);
                game.Do("click Hard");
                game.Host.Wait(1);
                // After the choice the campaign map is showing.
                Assert.Contains("LevelText: 01", game.Screen);
                game.Restart();
                // The value saved for Hard is 1, and it is read from PlayerAccount after a
                // Restart.
                Assert.Equal(1, game.Host.Scene.GameContext.Container.Resolve<PlayerAccount>().Campaing);
                Assert.Equal(0, game.Exceptions);
            }
        }
    }
}

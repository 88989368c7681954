// The legacy campaign: the map, a level's details, energy spent on a fight or a raid and refused without it,
// energy refilling, the difficulty choice and the saved progress (jobs J40, J46).
using System.Linq;
using _Scripts.Game;
using _Scripts.Game.Levels;
using _Scripts.Screens.Popups;
using Nordedor.Framework.EnergySystem;
using UnityEngine;
using UnityEngine.Host;
using Xunit;

namespace Tests
{
    public class CampaignTests
    {
        private static EnergySystem Energy => MonoEnegrySystem.GetActive(EnergySystemType.Campaing);

        private static void OpenLevel(Session game, int id)
        {
            var level = Object.FindObjectsOfType<_Scripts.UI.CampaingScreen.LevelComponent>().First(x => x.Id == id);
            Pointer.Click(level.gameObject);
            game.Host.Wait(2);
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
                Assert.Contains("RaidCaption: Complete 3 more time to unlock Raid", game.Screen);
                Assert.Contains("UnitName: Skeleton", game.Screen);
                Assert.Equal(5, Energy._Value);

                game.Do("click Fight");
                game.Host.Wait(1);
                Assert.Equal(4, Energy._Value);
                Assert.DoesNotContain("[Fight]", game.Screen);
                // The battle itself (CombatScreen with the player's side only) is the combat job's.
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
                Energy._Value = 0;
                game.Do("click Fight");
                game.Host.Wait(1);
                Assert.Contains("Low Stamina", game.Screen);
                Assert.InRange(Energy._Value, 0, 1);

                game.Host.Wait(2.5f);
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
                Assert.True(progress.IsLevelUnlocked(1));
                Assert.False(progress.IsLevelUnlocked(2));
                progress.UnlockLevel(2);
                for (var i = 0; i < 3; i++)
                    progress.CompleteLevel(1);

                game.Restart();
                progress = game.Host.Scene.GameContext.Container.Resolve<ICampaingProgress>();
                Assert.True(progress.IsLevelUnlocked(2));
                Assert.Equal(3, progress.LevelCompletedTimes(1));

                game.Do("click Campaign");
                game.Host.Wait(1);
                OpenLevel(game, 1);
                Assert.Contains("RaidCaption: Raid", game.Screen);
                game.Do("click Raid");
                Assert.Equal(3, Energy._Value);
            }
        }

        [Fact]
        public void ChoosingADifficultyOpensTheMapAndIsSaved()
        {
            using (var game = new Session())
            {
                game.Host.Scene.GameContext._screenManager.ShowScreen<SelectDifficultyPopup>();
                game.Host.Wait(1);
                game.Do("click Hard");
                game.Host.Wait(1);
                Assert.Contains("LevelText: 01", game.Screen);
                game.Restart();
                Assert.Equal(1, game.Host.Scene.GameContext.Container.Resolve<PlayerAccount>().Campaing);
                Assert.Equal(0, game.Exceptions);
            }
        }
    }
}

// The main menu, the navigation bar, the settings, the currency "+" and quitting.
using Xunit;

namespace Tests
{
    /// <summary>
    /// Checks the main menu on a new profile: the starting values of the first run, the navigation
    /// bar, settings that persist and the quit dialog. Each test drives a Session by clicks and
    /// reads the rendered screen text. Restart is used to prove that values were saved and loaded
    /// rather than only shown.
    /// </summary>
    public class MenuTests
    {
        [Fact]
        public void FirstRunMakesAProfileThatTheNextRunLoads()
        {
            using (var game = new Session())
            {
                var menu = game.Screen;
                Assert.Contains("ArenaNumber: Arena 0", menu);
                Assert.Contains("ArenaRemainingScore: 0/100", menu);
                Assert.Contains("PlayerNameText: Player", menu);
                Assert.Contains("PlayerLevelText: lvl. 1", menu);
                // The two currency counters on a new profile show 500 and 20.
                Assert.Contains("CountLabel: 500", menu);
                Assert.Contains("CountLabel: 20", menu);

                game.Restart();
                // Equal screen text after Restart shows that the second run loaded the profile the
                // first run made.
                Assert.Equal(menu, game.Screen);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void TheBarOpensTheCardScreenAndKeepsShopAndTrophyLockedInArenaZero()
        {
            using (var game = new Session())
            {
                // In arena 0 the Shop and Trophy tabs are not on the bar.
                Assert.DoesNotContain("[Shop]", game.Screen);
                Assert.DoesNotContain("[Trophy]", game.Screen);

                game.Do("click Cards");
                game.Host.Wait(1);
                // The Cards screen has no battle button, and the Battle tab brings it back.
                Assert.DoesNotContain("[BattleButton]", game.Screen);
                game.Do("click Battle");
                game.Host.Wait(1);
                Assert.Contains("[BattleButton]", game.Screen);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void SettingsAreAppliedAndKeptOverARestart()
        {
            using (var game = new Session())
            {
                game.Do("click Settings");
                game.Host.Wait(1);
                Assert.Contains("[Sound] (on)", game.Screen);
                game.Do("click Sound");
                game.Do("click Music");
                // type sets the text of the Username input, and the name appears on the menu after
                // Restart.
                game.Do("type Username Gandalf");
                Assert.Contains("[Sound] (off)", game.Screen);

                game.Restart();
                Assert.Contains("PlayerNameText: Gandalf", game.Screen);
                game.Do("click Settings");
                game.Host.Wait(1);
                Assert.Contains("[Sound] (off)", game.Screen);
                Assert.Contains("[Music] (off)", game.Screen);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void BackOnTheMenuAsksToQuitAndQuittingSaves()
        {
            using (var game = new Session())
            {
                // back on the menu opens the quit question, and No closes it again.
                game.Do("back");
                game.Host.Wait(1);
                Assert.Contains("Do you want to quit application?", game.Screen);
                game.Do("click No");
                game.Host.Wait(1);
                Assert.DoesNotContain("Do you want to quit application?", game.Screen);

                game.Do("back");
                game.Host.Wait(1);
                game.Do("click Yes");
                // Yes stops the host and leaves PlayerPrefs.json in the session's data path.
                Assert.False(game.Host.Running);
                Assert.True(System.IO.File.Exists(System.IO.Path.Combine(game.DataPath, "PlayerPrefs.json")));
            }
        }
    }
}

// Local notifications, badges, rewarded ads, statistics and analytics, Play Games, music.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using _Scripts.Events;
using _Scripts.UI.Notifications;
using _Scripts.UI.Notifications.MiniNotifications;
using _Scripts.Utils;
using Assets.Ads;
using Nordedor.Framework.Components;
using Nordedor.Framework.Core.Singleton;
using Nordedor.Framework.Utils.TimeManazment.TimedComponents;
using UnityEngine;
using UTNotifications;
using Xunit;

namespace Tests
{
    public class ServicesTests
    {
        /// <summary>
        /// Resolves from the scene GameContext's container, so each test acts on the same service
        /// instances the running game uses rather than on new copies.
        /// </summary>
        private static T Get<T>(Session game)
        {
            return game.Host.Scene.GameContext.Container.Resolve<T>();
        }

        // The device sends the app to the background (true) or brings it back (false).
        private static void Pause(Session game, bool paused)
        {
            // The callback is non-public, so it is found and called through reflection on the
            // GameContext instance, with the flag as its only argument.
            typeof(_Scripts.Boothstrap.GameContext).GetMethod("OnApplicationPause", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(game.Host.Scene.GameContext, new object[] {paused});
        }

        private static void WoundFirstStack(Session game)
        {
            // What a lost fight leaves (PlayerDetails.GameFinished): a wounded stack, healing resumed.
            var player = game.Host.Scene.GameContext.player;
            // Taking one unit off the first stack leaves the army short of full, so healing has
            // something to restore; First throws if the army has no stacks.
            player.PlayerHero.Units.Army.First().Count -= 1;
            player.ResumeHealing();
            // Raising the fill-refreshed event with the Healing type lets listeners react to the
            // restarted healing timer as they do after a real fight.
            player.FillRefreshedEvent.Invoke(RefreshFillArgs.Construct(TimerFillingType.Healing));
        }

        [Fact]
        public void QuittingSchedulesTheArmyHealedNotificationAndResumingCancelsIt()
        {
            using (var game = new Session())
            {
                WoundFirstStack(game);
                // Going to the background is what schedules local notifications: exactly one must
                // be queued, the army-healed one, and its time lies ahead because healing has not
                // finished.
                Pause(game, true);
                var healed = Manager.Instance.Scheduled.Single();
                Assert.Equal(NotificationsHelper.ArmyHealedNotificationId, healed.Id);
                Assert.Equal("Army Fully Healed", healed.Text);
                Assert.True(healed.Time > DateTime.Now);

                // Coming back clears the whole schedule, so the list is empty rather than just
                // lacking this one entry.
                Pause(game, false);
                Assert.Empty(Manager.Instance.Scheduled);

                // Quitting through the game's own command schedules the same notification again,
                // as going to the background did.
                game.Do("quit");
                Assert.Equal(NotificationsHelper.ArmyHealedNotificationId, Manager.Instance.Scheduled.Single().Id);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void TheLeaguesEndRegistersTheNextLeaguesNotificationAndExpiredTimersAreNotScheduled()
        {
            using (var game = new Session())
            {
                var local = Get<LocalNotificationService>(game);
                // A one-second timer under a chest id; after the 1.1 s real-time sleep it has
                // already expired, so SetNotifications must leave it out and schedule nothing.
                var chest = new TimedComponent();
                chest.SetId("Test_chest");
                chest.AddTimer(TimeSpan.FromSeconds(1));
                local.RegisterNotification(NotificationsHelper.ChestReadyNotificationId, chest);
                System.Threading.Thread.Sleep(1100);
                local.SetNotifications();
                Assert.Empty(Manager.Instance.Scheduled);
                // Lets frames run so the expired chest timer is dealt with before the league part
                // starts.
                game.Host.Wait(0.5f);

                var league = game.Host.Scene.GameContext.PlayerLeaderboard;
                league.RegenerateLeaderboard();
                // Cancelling first leaves the new one-second timer as the league's only pending
                // one, so the league ends right after the sleep below.
                league.LeaderboarTimer.Cancel();
                league.LeaderboarTimer.AddTimer(TimeSpan.FromSeconds(1));
                System.Threading.Thread.Sleep(1100);

                // The league ends (its timer expires): the next league starts and its end is registered.
                game.Host.Wait(1);
                game.Do("quit");
                // Single also proves the expired chest timer did not come back; a time more than a
                // day ahead shows the entry is for the next league, not the one that just ended.
                var ended = Manager.Instance.Scheduled.Single();
                Assert.Equal(NotificationsHelper.LeaderboardEnded, ended.Id);
                Assert.Equal("League ended", ended.Text);
                Assert.True(ended.Time > DateTime.Now.AddDays(1));
            }
        }

        [Fact]
        public void ALevelUpPutsABadgeOnTheCardsButtonThatClearsWhenOpened()
        {
            using (var game = new Session())
            {
                Assert.DoesNotContain("Badge:", game.Screen);
                var player = game.Host.Scene.GameContext.player;
                // This much experience raises the level, which the assertion below expects to show
                // as a badge of 1 on the Cards button in the screen dump.
                player.AddHeroExperience(100000);
                game.Host.Wait(0.1f);
                Assert.Contains("[Cards]\n  Label: Cards\n  Badge: 1\n", game.Screen);

                // Opening the card screen clears the badge, so no button shows one afterwards.
                game.Do("click Cards");
                Assert.DoesNotContain("Badge:", game.Screen);
            }
        }

        [Fact]
        public void BadgeCountsFollowTheirRules()
        {
            using (var game = new Session())
            {
                var badges = Get<IMiniNotificationsService>(game);
                var types = Resources.Load<MiniNotificationTypes>("Config/MiniNotifications");
                var handler = Get<NotificationsHandler>(game);

                // The card badge is set to the number of upgradable cards, whatever it held before.
                badges.AddNotification(types.CardMiniNotification, 7);
                // One more copy of the first army card can make it upgradable; the expected count
                // is recomputed from the army and the spell book, so matching it proves the
                // earlier 7 was overwritten, with a missing badge counted as 0.
                var card = game.Host.Scene.GameContext.player.GetCardArmy().First().Card;
                game.Host.Scene.GameContext.player.CardService.AddHeroesCard(card, 1);
                var upgradable = game.Host.Scene.GameContext.player.GetCardArmy().Count(x => x.Card.IsUpgradable)
                                 + game.Host.Scene.GameContext.player.GetCardSpellBook().Count(x => x.IsUpgradable);
                Assert.Equal(upgradable, badges.GetNotification(types.CardMiniNotification)?.Count ?? 0);

                // Opening a card tab clears that tab's badge only.
                handler.OnNewUnitCard();
                handler.OnNewSpellCard();
                handler.CardManagmentNavigation.Invoke(NavigationTab.Units);
                Assert.Null(badges.GetNotification(types.UnitCardMiniNotification));
                Assert.Equal(1, badges.GetNotification(types.SpellCardMiniNotification).Count);
            }
        }

        [Fact]
        public void ARewardedAdRunsItsRewardOnceAndNotAgainInsideItsSafeZone()
        {
            using (var game = new Session())
            {
                var rewards = 0;
                string source = null;
                // Records the Source of each shown ad; the handler is removed in finally so this
                // static event holds no stale subscriber for later tests, even when an assertion
                // fails.
                EventHandler<AdShowArgs> shown = (s, e) => source = e.Source;
                AdsHelper.OnAdShown += shown;
                try
                {
                    Assert.True(AdsHelper.Instance.IsReadyAny(AdType.Rewarded));
                    AdsHelper.Instance.ShowRewarded(() => rewards++, "Heal_Army", "POSITION_DEFAULT", 5f);
                    game.Host.Wait(0.1f);
                    Assert.Equal(1, rewards);
                    Assert.Equal("Heal_Army", source);

                    // Same call again right after the first reward: the count must stay at 1, so
                    // no second reward runs.
                    AdsHelper.Instance.ShowRewarded(() => rewards++, "Heal_Army", "POSITION_DEFAULT", 5f);
                    game.Host.Wait(0.1f);
                    Assert.Equal(1, rewards);
                }
                finally
                {
                    AdsHelper.OnAdShown -= shown;
                }
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void WithNoAdUnitNothingIsReadyAndNoRewardIsGiven()
        {
            // UnitsSettings is shared static state: ToList takes a copy before clearing, and
            // finally puts the units back so other tests still have them.
            var units = AdsConfig.UnitsSettings.ToList();
            AdsConfig.UnitsSettings.Clear();
            try
            {
                using (var game = new Session())
                {
                    var rewards = 0;
                    Assert.False(AdsHelper.Instance.IsReadyAny(AdType.Rewarded));
                    // Uses the default optional arguments; with no ad unit the callback must never
                    // run.
                    AdsHelper.Instance.ShowRewarded(() => rewards++);
                    game.Host.Wait(0.1f);
                    Assert.Equal(0, rewards);
                }
            }
            finally
            {
                AdsConfig.UnitsSettings.AddRange(units);
            }
        }

        [Fact]
        public void LevelUpsAreCountedAndKeptAndAnalyticsEventsReachTheClientOnlyOnline()
        {
            using (var game = new Session())
            {
                game.Host.Scene.GameContext.player.AddHeroExperience(100000);
                var levels = game.Host.Scene.GameContext.StatsTracker.Stats.HeroLevelUps;
                Assert.True(levels > 0);
                // Stats is the lifetime total and CurrentSessionStats the running session; after
                // Restart the total keeps the level-ups and the session count starts again at 0.
                Assert.Equal(levels, game.Host.Scene.GameContext.StatsTracker.CurrentSessionStats.HeroLevelUps);
                game.Restart();
                Assert.Equal(levels, game.Host.Scene.GameContext.StatsTracker.Stats.HeroLevelUps);
                Assert.Equal(0, game.Host.Scene.GameContext.StatsTracker.CurrentSessionStats.HeroLevelUps);

                // Events reach the client only online (offline they are dropped), each with the play snapshot.
                var events = Infinario.Infinario.GetInstance().Events;
                // Counts events already in the client so only the ones this test adds are checked.
                var before = events.Count;
                InternetChecker.Instance.IsInternetAvailable = false;
                // Sent while offline, so the event count must not change.
                AnalyticsWrapper.TrackArenaUnlock("Arena 1");
                Assert.Equal(before, events.Count);
                InternetChecker.Instance.IsInternetAvailable = true;
                game.Host.Scene.GameContext.TestTrack();
                // Skip(before).Single asserts exactly one new event, the upgrade report, with 500
                // in its _a_coins property.
                var upgrade = events.Skip(before).Single();
                Assert.Equal("upgrade_available", upgrade.Type);
                Assert.Equal(500, upgrade.Properties["_a_coins"]);
                // An upgrade is reported once per install.
                game.Host.Scene.GameContext.TestTrack();
                Assert.Equal(before + 1, events.Count);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void PlayGamesActivatesAtTheStart()
        {
            var log = new StringWriter();
            var error = Console.Error;
            // Console.Error is redirected to capture the startup message and restored in finally
            // so later tests write to the real stream.
            Console.SetError(log);
            try
            {
                using (new Session())
                {
                    Assert.Contains("play games: activated", log.ToString());
                }
            }
            finally
            {
                Console.SetError(error);
            }
        }

        [Fact]
        public void MusicFollowsTheScreensAndTheSettingsMuteIt()
        {
            // The sound manager stand-in keeps its connection in a static: start as a new run does.
            using (var game = new Session(() => { SoundManager.PlayConnection(new SoundConnection("")); }))
            {
                // Each screen change is followed by a one-second wait so the music connection has
                // switched before its level is read.
                game.Do("click Cards");
                game.Host.Wait(1);
                Assert.Equal("Cards", SoundManager.GetCurrentSoundConnection().level);
                game.Do("click Battle");
                game.Host.Wait(1);
                Assert.Equal("Main", SoundManager.GetCurrentSoundConnection().level);

                game.Do("click Settings");
                game.Host.Wait(1);
                // The Music toggle mutes only music, leaving effects on; a second click turns
                // music back on.
                game.Do("click Music");
                Assert.True(SoundManager.IsMusicMuted());
                Assert.False(SoundManager.IsSFXMuted());
                game.Do("click Music");
                Assert.False(SoundManager.IsMusicMuted());
            }
        }
    }
}

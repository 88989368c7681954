/*
 * Collects gameplay, economy and UI events through static methods and sends them to the Infinario
 * analytics SDK. Inicialize sets up the SDK with the project id and app version, identifies the
 * device by its Android advertising id and records the session start. Each public Track method
 * builds a property dictionary and passes it to InfinarioTrack. InfinarioTrack attaches a fresh
 * snapshot of player-wide stats from GameContext and hands the event to the SDK only when
 * InternetChecker reports a connection. The Report methods store realtimeSinceStartup in static
 * fields, and the matching Track methods subtract those to get durations, so the two work as start
 * and end pairs. BattleStatistics is a separate data holder for one battle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using _Scripts.Boothstrap;
using _Scripts.Cards;
using _Scripts.Cards.Modyfication;
using _Scripts.Cards.Spells;
using _Scripts.Game;
using _Scripts.Game.Progress;
using _Scripts.Localisations;
using _Scripts.Managers;
using _Scripts.Players;
using _Scripts.Popups;
using _Scripts.Spells;
using _Scripts.Tutorial;
using _Scripts.UI.FightDetailPopup;
using _Scripts.UI.Items;
using _Scripts.UI.Login;
using _Scripts.UI.MapScreen;
using _Scripts.Utils;
using DefaultNamespace;
using Infinario;
using Brarorix_Storage;
using Newtonsoft.Json;
using Nordedor.Framework.Components;
using Nordedor.Framework.Core;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Logging;
using Nordedor.Framework.Core.Singleton;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.Utils
{
    public class AnalyticsWrapper
    {
        private const string AnalyticsProjectId = "YOUR_INFINARIO_PROJECT_ID";

        /// <summary>
        /// When false, InfinarioTrack skips merging the GetAnyEventProperies snapshot, so events
        /// carry only their own properties. Being public and static, it can be switched by any
        /// caller for all later events.
        /// </summary>
        public static bool AnyEventAllowed = true;
        public static void Inicialize() {
            Infinario.Infinario.GetInstance().Initialize(AnalyticsProjectId, SettingsConstants.APP_VERSION.ToString());
            var adId = AndroidNativeFunctions.AndroidAdvertisementId();
            Debug.Log(string.Format("Initializing infinario id:{0} Version:{1} Advertisment id: {2}", AnalyticsProjectId, SettingsConstants.APP_VERSION, adId));
            // Identify runs only for a non-empty advertising id.
            if (adId != "") {
                Infinario.Infinario.GetInstance().Identify(adId);
            }
            // Called after Identify, so first_run and process_start are tracked once the
            // advertising id has been applied.
            TrackSessionStart();
            // Sends the advertising id through Update by querying it again; unlike Identify, this
            // runs even when the id is empty.
            Infinario.Infinario.GetInstance().Update(new Dictionary<string, object> {
                {"advertisement_id", AndroidNativeFunctions.AndroidAdvertisementId()}
            });
        }

        /// <summary>
        /// Every public event goes through here in this order: default the properties, attach the
        /// shared stats, optionally replace everything, log, then send only when online. A non-null
        /// overrideAllProperties replaces the whole dictionary, discarding both the caller's
        /// properties and the merged snapshot.
        /// </summary>
        private static void InfinarioTrack(string eventType, Dictionary<string, object> properties = null, Dictionary<string, object> overrideAllProperties = null) {
            // A null argument becomes an empty dictionary, so the merge has a target and
            // parameterless events such as process_start still carry the shared stats.
            properties = properties ?? new Dictionary<string, object>();
            if (AnyEventAllowed) {
                // The snapshot is rebuilt from GameContext on every call, so each event reports
                // the values current at the moment it is tracked.
                properties.Merge(GetAnyEventProperies(), true);
            }
            if (overrideAllProperties != null) {
                properties = overrideAllProperties;
            }
            // The quote swap only shapes this log line and does not change what is sent.
            Log.Debug(eventType, JsonConvert.SerializeObject(properties).Replace("\"", "\'"));
            Log.Debug(string.Format("Internet avaliable: {0}", SingletonMono<InternetChecker>.Instance.IsInternetAvailable));
            // Without a connection the event is neither sent nor queued here, and nothing retries
            // it.
            if(SingletonMono<InternetChecker>.Instance.IsInternetAvailable)
                BackgroundTrack(eventType, properties);
        }

        /// <summary>
        /// Packs the event into an AnalyticsEvent and calls Track synchronously on the calling
        /// thread.
        /// </summary>
        private static void BackgroundTrack(string eventType, Dictionary<string, object> properties) {
            var analyticsEvent = new AnalyticsEvent {
                EventName = eventType,
                Params = properties 
            };
            Infinario.Infinario.GetInstance().Track(analyticsEvent.EventName, analyticsEvent.Params);
        }

        /// <summary>
        /// Has the handler shape of BackgroundWorker.DoWork and expects e.Argument to be an
        /// AnalyticsEvent; any other argument type makes the cast throw InvalidCastException.
        /// </summary>
        static void RealTrack(object sender, DoWorkEventArgs e) {
            AnalyticsEvent tuple = (AnalyticsEvent)e.Argument;
            Infinario.Infinario.GetInstance().Track(tuple.EventName, tuple.Params);
        }

        /// <summary>
        /// Builds the player-wide stats that InfinarioTrack attaches to events. It expects player,
        /// stats tracker, battle progress, leaderboard and shop data to be loaded, since none of
        /// these context objects is null-checked.
        /// </summary>
        private static Dictionary<string, object> GetAnyEventProperies() {
            var context = GameContext.Instance;
            // Spent amounts come from this session's CurrencySpent entry whose Currency equals the
            // Gems or Gold asset name, falling back to 0 when there is none. The win rate is 0
            // when no battle has been fought. Hero army power adds up ComputeUnitScore for each
            // stack's template at its card level, times the stack count. For example, a stack
            // scoring 10 with 5 units and one scoring 20 with 2 units give 10*5 + 20*2 = 90.
            var stats = new Dictionary<string, object> {
                {"_a_arena_progress", GetArenaProgress(context.player ,context.player.Configuration.ArenaConfig)},
                {"_a_gems", context.Gems.Value},
                {"_a_coins", context.Gold.Value},
                {" _a_gems_spent", context.StatsTracker.CurrentSessionStats.CurrencySpent.FirstOrDefault((x) => x.Currency == context.Gems.name)?.ValueSpent ?? 0 },
                {"_a_coins_spent", context.StatsTracker.CurrentSessionStats.CurrencySpent.FirstOrDefault((x) => x.Currency == context.Gold.name)?.ValueSpent ?? 0},
                {"_a_daily_quest_claim_total",context.StatsTracker.Stats.DailGoalsClaimed},
                {"_a_longterm_quest_claim_total",context.StatsTracker.Stats.LongTermGolasClaimed},
                {"_a_session_counter",context.GameStateHandler.GameState.SessionNumber},
                {"_a_battle_win_rate",context.BattleProgress.Progress.BattlesFought > 0 ? context.BattleProgress.Progress.BattlesWon / context.BattleProgress.Progress.BattlesFought : 0},
                {"_a_battle_lost",context.BattleProgress.Progress.BattlesLose},
                {"_a_battle_battle_played",context.BattleProgress.Progress.BattlesFought},
                {"_a_battle_won",context.BattleProgress.Progress.BattlesWon},
                {"_a_battle_win_streak_current",context.BattleProgress.Progress.WinnStreak},
                {"_a_battle_loss_streak_current",context.BattleProgress.Progress.LoseStreak},
                {"_a_battle_win_streak_max",context.BattleProgress.Progress.WinnStreakMax},
                {"_a_battle_loss_streak_max",context.BattleProgress.Progress.LoseStreakMax},
                {"_a_leaderboard_position",context.PlayerLeaderboard.Leaderboard.Player.Rank},
                {"_a_leaderboard_tier",context.PlayerLeaderboard.Leaderboard.CurrentRank},
                {"_a_army_power_hero", context.player.GetHeroCardArmy().Sum((x) => OponentsChoserFactory.ComputeUnitScore(x.Stack.UnitTemplate, x.Card.CardStats.Level) * x.Stack.Count)},
                {"_a_army_count",context.player.PlayerArmy.Army.Count},
                {"_a_spell_upgrades",context.StatsTracker.Stats.SpellsUpgraded},
                {"_a_units_upgrades",context.StatsTracker.Stats.UnitsUpgraded},
                {"_a_payments_total",context.ShopData.Data.Purchases},
                {"_a_trophy_rating",context.player.Score},
                {"_a_app_version",SettingsConstants.APP_VERSION}
            };
            return stats;
        }

        /// <summary>
        /// Returns the arena rank plus how far the score has moved through that rank's range. For
        /// example, rank 2 with range 100 to 200 and score 150 gives 2 + 50 / 100 = 2.5. A score
        /// outside the range pushes the fraction below 0, or to 1 and above.
        /// </summary>
        private static float GetArenaProgress(PlayerDetails player, ArenaRankConfiguration arenaConfig) {
            var rank = arenaConfig.GetRange(player.BattleProgress.Progress.ArenaProgres.ArenaRank);
            // Declared float so the division below is done in floating point and not truncated.
            float soFarCollected =  player.Score - rank.RangeFrom;
            return  player.BattleProgress.Progress.ArenaProgres.ArenaRank + (soFarCollected) / (rank.RangeTo - rank.RangeFrom);
        }

        //public extra events
        public static void TrackSessionStart() {
            // PlayerPrefs persists between launches, so first_run fires once per install until the
            // key is cleared. The flag is set after tracking, whether or not a connection let the
            // event out.
            if (PlayerPrefs.GetInt("first_run_cookie", 0) == 0) {
                InfinarioTrack("first_run");
                PlayerPrefs.SetInt("first_run_cookie", 1);
            }
            InfinarioTrack("process_start");
            Infinario.Infinario.GetInstance().TrackSessionStart();
        }

        public static void TrackTester() {
            InfinarioTrack("tester", new Dictionary<string, object> {
                {"uid", Infinario.Utils.GenerateCookieId()}
            });
        }

        /// <summary>
        /// Reports each upgrade offer once per device. The offer is keyed as type-name-level-cost,
        /// so unit, Archer, 3, 500 becomes unit-Archer-3-500. Every key already reported is kept as
        /// a JSON string list in PlayerPrefs.
        /// </summary>
        public static void TrackUpgradeAvaiable(string type, string name, int level, int cost) {
            var currentLog = JsonConvert.DeserializeObject<List<string>>(PlayerPrefs.GetString("_analytics_avaible_upgrades"));
            // When no list is stored, or the stored one deserializes to null, an empty log is
            // started.
            if (currentLog == null) {
                currentLog = new List<string>();
            }
            var avaibleString = type + "-" + name + "-" + level + "-" + cost;
            // A repeated combination returns before anything is saved or tracked. A change in any
            // of the four parts, such as a new cost, counts as a new offer.
            if (currentLog.IndexOf(avaibleString) != -1) {
                return;
            }
            currentLog.Add(avaibleString);
            var upperBounder = JsonConvert.SerializeObject(currentLog);
            // The key is saved and flushed before tracking, so it stays recorded even when
            // InfinarioTrack sends nothing for lack of a connection.
            PlayerPrefs.SetString("_analytics_avaible_upgrades", upperBounder);
            PlayerPrefs.Save();
            InfinarioTrack("upgrade_available", new Dictionary<string, object> {
                {"type", type},
                {"name", name},
                {"level", level},
                {"cost", cost}
            });
        }
        
        public static void TrackArenaUnlock(string arena_name) {
            InfinarioTrack("arena_unlock", new Dictionary<string, object> {
                {"arena_name", arena_name}
           });
        }

        public static void TrackActionNoCredit(string action, string currency_type, int value) {
            InfinarioTrack("action_no_credit", new Dictionary<string, object> {
                {"action", action },
                {"currency_type", currency_type },
                {"value", value }
            });
        }

        public static void TrackQuestCompleted(string type) {
            InfinarioTrack("quest_completed", new Dictionary<string, object> {
                {"type", type }
            });
        }

        public static void TrackQuestClaimed(string type) {
            InfinarioTrack("quest_claim", new Dictionary<string, object> {
                {"type", type }
            });
        }

        /// <summary>
        /// Starts the timer that TrackBattleEnd subtracts from to fill duration; a later call
        /// restarts it.
        /// </summary>
        public static void ReportStartBattle() {
            m_BattleTime = Time.realtimeSinceStartup;
        }
        
        /// <summary>
        /// There is only one popup stamp, so opening a second popup before leaving the first
        /// restarts the timing that TrackLeavePopUp reads.
        /// </summary>
        public static void ReportOpenPopup() {
            m_OpePopUpTime = Time.realtimeSinceStartup;
        }

        public static void ReportOpenScreen() {
            m_OpenScreenTime = Time.realtimeSinceStartup;
        }

        /// <summary>
        /// time is the seconds since the last ReportOpenPopup, in unscaled real time. If
        /// ReportOpenPopup was never called the stamp is 0, so the value equals the seconds since
        /// app start.
        /// </summary>
        public static void TrackLeavePopUp(string popupId) {
            InfinarioTrack("leave_pop_up", new Dictionary<string, object> { {"id", popupId}, { "time", (Time.realtimeSinceStartup - m_OpePopUpTime)}});
        }

        public static void TrackLeaveScreen(string screenId) {
            InfinarioTrack("leave_screen", new Dictionary<string, object> { { "id", screenId }, { "time", (Time.realtimeSinceStartup - m_OpenScreenTime) } });
        }

        /// <summary>
        /// type is sent under the key place, and countAll under count_global.
        /// </summary>
        public static void TrackRewardVideo(string type, int count, int countAll) {
            InfinarioTrack("rewarded_video", new Dictionary<string, object> {
                {"place", type},
                {"count", count},
                {"count_global", countAll}
            });
        }

        public static void TrackChestClaim(string type, string place) {
            InfinarioTrack("chest_claim", new Dictionary<string, object> {
                {"type", type},
                {"place", place}
            });
        }

        public static void TrackChestGain(string type, string place) {
            InfinarioTrack("chest_gain", new Dictionary<string, object> {
                {"type", type},
                {"place", place}
            });
        }

        public static void TrackChestUnlock(string type, string place) {
            InfinarioTrack("chest_unlock", new Dictionary<string, object> {
                {"type", type},
                {"place", place}
            });
        }

        public static void TrackChestUnlockBuy(string type, int cost, double secondsLeft) {
            InfinarioTrack("buy_speed_up", new Dictionary<string, object> {
                {"type", type},
                {"cost", cost},
                {"time_left", secondsLeft}
            });
        }

        public static void TrackSpellUsed(string name, int level, int cost) {
            InfinarioTrack("spell_used", new Dictionary<string, object> {
                {"name", name},
                {"level", level},
                {"cost", cost}
            });
        }

        public static void TrackUpgradeBuy(string type, string name, int level, int cost) {
            InfinarioTrack("spell_used", new Dictionary<string, object> {
                {"type", type},
                {"name", name},
                {"level", level},
                {"cost", cost}
            });
        }

        public static void TrackTutorialStep(string id) {
            InfinarioTrack("tutorial_step", new Dictionary<string, object> {
                {"id", id}
            });
        }
        
        public static void TrackTutorialComplete(string name) {
            InfinarioTrack("tutorial_complete", new Dictionary<string, object> {
                {"name", name}
            });
        }

        /// <summary>
        /// Sends the same property set as TrackLevelUp, but under hero_points_change; fraction goes
        /// out under the key class.
        /// </summary>
        public static void TrackStatChange(string hero_name, string fraction, int attack, int defense, int luck, int leadership, int magic, int pointsLeft)
        {
            InfinarioTrack("hero_points_change", new Dictionary<string, object>
            {
                {"hero_name", hero_name},
                { "class", fraction },
                {"attack", attack},
                {"defense", defense},
                {"luck", luck},
                {"leadership", leadership},
                {"magic", magic},
                {"points_left", pointsLeft}
            });
        }

        /// <summary>
        /// duration uses the stamp from ReportStartBattle. Unit slots come from the hero's 0-based
        /// StackPositions, so position 0 becomes unit_slot_1. Spells are numbered in collection
        /// order from spell_slot_1.
        /// </summary>
        public static void TrackBattleEnd(string result, int spell_used, bool spell_can_use, int spell_combinations,
            bool autoplay, int game_speed, float army_power_current_percent, float army_power, float enemy_power, int moves, CardsPlayerHero hero) {
            var props = new Dictionary<string, object> {
                {"result", result},
                {"spell_used", spell_used},
                {"spell_can_use", spell_can_use},
                {"spell_combinations", spell_combinations},
                {"autoplay", autoplay},
                {"game_speed", game_speed},
                {"army_power_current_percent", army_power_current_percent},
                {"army_power", army_power},
                {"enemy_power", enemy_power},
                {"duration", (Time.realtimeSinceStartup - m_BattleTime)},
                {"moves", moves },
                {"hero_name", hero.Hero.Name },
                {"hero_level", hero.Level }


            };
            foreach (var armyPos in hero.Units.Army) {
                // Dictionary.Add throws ArgumentException if two units resolve to the same slot
                // number. StackPositions must hold the template id of every unit in the army.
                props.Add(string.Format("unit_slot_{0}", hero.StackPositions[armyPos.UnitTemplate.Id] + 1), armyPos.UnitTemplate.Id);
            }
            for (int i = 0; i < hero.Spells.Collection.Count; i++) {
                var spell = hero.Spells.Collection[i];
                props.Add(string.Format("spell_slot_{0}", i + 1), spell.Spell.Card.Id);
            }
            InfinarioTrack("battle_end", props);
        }

        public static void TrackLevelUp(string hero_name, string fraction, int attack, int defense, int luck, int leadership, int magic, int pointsLeft
            ) {
            InfinarioTrack("level_up", new Dictionary<string, object> {
                {"hero_name", hero_name},
                { "class", fraction },
                { "attack", attack },
                { "defense", defense },
                { "luck", luck },
                { "leadership", leadership },
                { "magic", magic },
                { "points_left", pointsLeft }
            });
        }

        public static void TrackSpellCast(string name, int level, int mana) {
            InfinarioTrack("spell_cast", new Dictionary<string, object> {
                {"name", name},
                {"level", level},
                {"mana_current", mana}
            });
        }

        public static void TrackBuyChest(string type, int tier, string name, string currency_type, int count) {
            InfinarioTrack("buy_chest", new Dictionary<string, object> {
                {"tier", tier}
            });
        }

        public static void TrackBuyIngameItem(string type, int tier, string name,
            string currency_type, int count, int cost) {
            InfinarioTrack("buy_game_item", new Dictionary<string, object> {
                {"type", type},
                {"tier", tier},
                {"name", name},
                {"currency_type", currency_type},
                {"count", count},
                {"cost", cost}
            });
        }

        public static void TrackBuyInAppItem(string name) {
            InfinarioTrack("buy_game_item", new Dictionary<string, object> {
                {"name", name}
            });
        }

        /// <summary>
        /// usd is sent as usd_cost, next to the base_cost and currency it was converted from.
        /// </summary>
        public static void TrackRealPayment(string product_id, decimal base_cost, string currency, decimal usd) {
            InfinarioTrack("real_payment", new Dictionary<string, object> {
                {"product_id", product_id},
                {"base_cost", base_cost},
                {"currency", currency},
                {"usd_cost", usd}
            });
        }

        /// <summary>
        /// The real time before which further ad_benchmark events are suppressed; its starting
        /// value of 0 lets the first call through.
        /// </summary>
        static float m_AdbenchmarkAdTime = 0;

        /// <summary>
        /// Allows at most one ad_benchmark per 60 seconds of real time. For example, a call at 10 s
        /// is sent and moves the gate to 70 s; calls before then are dropped, not delayed.
        /// </summary>
        public static void TrackAdBenchmark(string place) {
            if (m_AdbenchmarkAdTime < Time.realtimeSinceStartup) {
                m_AdbenchmarkAdTime = Time.realtimeSinceStartup + 60;
                InfinarioTrack("ad_benchmark", new Dictionary<string, object> {
                    {"place", place}
                });
            }
        }


        /// <summary>
        /// Start stamps set by the Report methods. They start at 0, so a duration read before its
        /// Report call is measured from app start.
        /// </summary>
        static float m_BattleTime = 0;
        static float m_OpePopUpTime = 0;
        static float m_OpenScreenTime = 0;

        /// <summary>
        /// Because TrackUpgradeAvaiable keeps its once-per-device log, only the first call on a
        /// device sends anything.
        /// </summary>
        public static void TestTrack() {
            TrackUpgradeAvaiable("a", "a", 1, 1);
        }
    }

    /// <summary>
    /// Plain holder for one battle's results; UsedSpellTypes is created up front so callers can add
    /// to it without a null check.
    /// </summary>
    public class BattleStatistics {
        public GameResult Result;
        public HashSet<SpellType> UsedSpellTypes = new HashSet<SpellType>();
        public int Speed;
        public bool AutoFight;
        public int SpellsUsed;
        public int Arena;
        public TimeSpan Duration;
        public int Turns;
        public CardsPlayerHero Player;
    }
}

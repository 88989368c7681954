using System;
using System.Collections.Generic;
using System.Linq;
using _Scripts.Cards;
using _Scripts.Cards.Spells;
using _Scripts.Events;
using _Scripts.Game;
using _Scripts.Game.Goals;
using _Scripts.Players;
using External_Assets.TBS_Framework.Scripts.Core;
using Nordedor.Framework.Core.Persistence;
using Nordedor.Framework.Currencies;
using Nordedor.Framework.Goals;
using Zenject;

namespace _Scripts.Utils
{
    /// <summary>
    /// The statistics of play: gathered from the game's own events into Stats (all time, saved through
    /// PersistentMonoBehaviour) and CurrentSessionStats (this run only). Read by the goal conditions, the
    /// trophy screen's MostUsedPanel and AnalyticsWrapper.
    /// The event assets are set on the StatisticsTrackerPrefab (as on PlayerDetails and NotificationsHandler);
    /// the rest is injected. Upgrades come from the card services' OnCardChange (a LevelChange above 0; new
    /// cards and more copies only change the count), spell casts from the combat's SpellCast (player 0 only),
    /// kills, the hero and the units used from the fight result raised when the player returns from a fight.
    /// The prefab sets _Persistent and _UniqueDataKey so Stats is saved on pause and quit.
    /// </summary>
    public class GameEventsTracker : PersistentMonoBehaviour<GameStatistics>
    {
        public PlayerHeroLevelUpEvent HeroLevelupEvent;
        public AfterFightResultEvent FightResultEvent;
        public CurrencyValueChangedEvent CurrencyChangeEvent;

        [Inject] private PlayerDetails player;
        [Inject] private ICombatStateMachine combat;
        [Inject] private HeroesDailyGoalManager dailyGoals;
        [Inject] private HeroesMultipleGoalsSystem longTermGoals;

        public GameStatistics Stats { get; private set; }
        public GameStatistics CurrentSessionStats { get; private set; }

        private void Awake()
        {
            CurrentSessionStats = new GameStatistics();
            if (!Load())
            {
                Stats = new GameStatistics();
            }
        }

        private void Start()
        {
            HeroLevelupEvent += OnHeroLevelUp;
            FightResultEvent += OnFightResult;
            CurrencyChangeEvent += OnCurrencyChanged;
            player.CardService.OnCardChange += OnUnitCardChange;
            player.SpellCardService.OnCardChange += OnSpellCardChange;
            combat.SpellCast += OnSpellCast;
            dailyGoals.OnGoalClaimed += OnDailyGoalClaimed;
            longTermGoals.OnGoalClaimed += OnLongTermGoalClaimed;
        }

        /// <summary>
        /// The event assets and card services outlive the scene, so their listeners are removed.
        /// </summary>
        private void OnDestroy()
        {
            HeroLevelupEvent -= OnHeroLevelUp;
            FightResultEvent -= OnFightResult;
            CurrencyChangeEvent -= OnCurrencyChanged;
            if (player != null)
            {
                player.CardService.OnCardChange -= OnUnitCardChange;
                player.SpellCardService.OnCardChange -= OnSpellCardChange;
            }
        }

        protected override void OnLoaded(GameStatistics loadeData)
        {
            Stats = loadeData;
        }

        protected override GameStatistics OnSave()
        {
            return Stats;
        }

        private void Apply(Action<GameStatistics> change)
        {
            change(Stats);
            change(CurrentSessionStats);
        }

        private void OnHeroLevelUp(HeroLevelUpArgs e)
        {
            Apply(s => s.HeroLevelUps += e.ToLevel - e.FromLevel);
        }

        /// <summary>
        /// Player 0 is the local player; the other players' destroyed stacks are the units it killed.
        /// </summary>
        private void OnFightResult(GameResult result)
        {
            var killed = result.Result.Where(x => x.Player.PlayerNumber != 0).Sum(x => x.GetUnitsKilled());
            var mine = result.Result.FirstOrDefault(x => x.Player.PlayerNumber == 0);
            Apply(s =>
            {
                s.UnitsKilled += killed;
                if (mine == null)
                {
                    return;
                }
                var hero = mine.Player.PlayerHero.Hero.name;
                var heroEntry = s.HerosUsed.FirstOrDefault(x => x.Hero == hero);
                if (heroEntry == null)
                {
                    heroEntry = new HeroUsedStatistic { Hero = hero };
                    s.HerosUsed.Add(heroEntry);
                }
                heroEntry.Count++;
                foreach (var unit in mine.UnitState)
                {
                    CountCard(s.UnitsUsed, unit.UnitTemplate.Id);
                }
            });
        }

        /// <summary>
        /// A negative change is spending, a positive one receiving.
        /// </summary>
        private void OnCurrencyChanged(CurrencyChange change)
        {
            var currency = change.Currency.GetCaption();
            Apply(s =>
            {
                var entry = s.CurrencySpent.FirstOrDefault(x => x.Currency == currency);
                if (entry == null)
                {
                    entry = new CurrencyUsedStatistic { Currency = currency };
                    s.CurrencySpent.Add(entry);
                }
                if (change.Value < 0)
                {
                    entry.ValueSpent -= change.Value;
                }
                else
                {
                    entry.ValueRecieved += change.Value;
                }
            });
        }

        private void OnUnitCardChange(object sender, UnitCardChange e)
        {
            if (e.LevelChange > 0)
            {
                Apply(s => s.UnitsUpgraded++);
            }
        }

        private void OnSpellCardChange(object sender, SpellCardChange e)
        {
            if (e.LevelChange > 0)
            {
                Apply(s => s.SpellsUpgraded++);
            }
        }

        private void OnSpellCast(object sender, HeroSpellCastArgs e)
        {
            if (e.Hero.PlayerNumber == 0)
            {
                Apply(s => CountCard(s.SpellsUsed, e.Spell.Spell.Card.Id));
            }
        }

        private void OnDailyGoalClaimed(object sender, GoalValue<HeroesGoal> e)
        {
            Apply(s => s.DailGoalsClaimed++);
        }

        private void OnLongTermGoalClaimed(object sender, GoalValue<HeroesGoal> e)
        {
            Apply(s => s.LongTermGolasClaimed++);
        }

        private static void CountCard(List<CardUsedStatistic> list, int cardId)
        {
            var entry = list.FirstOrDefault(x => x.CardId == cardId);
            if (entry == null)
            {
                entry = new CardUsedStatistic { CardId = cardId };
                list.Add(entry);
            }
            entry.Count++;
        }
    }
}

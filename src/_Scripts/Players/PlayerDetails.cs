/*
 * Keeps the player's saved profile: account level, experience, username, score, owned heroes with
 * one active hero, the whole unit-card army and all known spells. Awake either restores this
 * through Load and OnLoaded or builds a starting profile from Configuration and the card services.
 * After either path it subscribes to card changes and sets up army healing. Card changes from the
 * services go through UnitCardChange and SpellCardChange, which grow the collection, may place new
 * cards on the active hero, raise CardsChangeEvent and save. Heroes link to army stacks by card
 * id, and StackPositions maps each of those ids to a slot.
 */
using _Scripts.Cards;
using _Scripts.Cards.Spells;
using _Scripts.Events;
using _Scripts.Game;
using _Scripts.Game.Progress;
using _Scripts.Heroes;
using _Scripts.Rewards;
using _Scripts.Timers;
using _Scripts.UI.FightDetailPopup;
using _Scripts.Units;
using System;
using System.Collections.Generic;
using System.Linq;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Persistence;
using UnityEngine;
using Zenject;




namespace _Scripts.Players
{
    public class PlayerDetails : PersistentMonoBehaviour<PlayerDetailsData>
    {
        public string DefaultUsername;

        public event EventHandler<IntChangeArgs> OnScoreChange;
        public event EventHandler<PlayerHeroChange> OnHeroStatChange;
        public event EventHandler<string> OnUsernameChanged;

        public List<CardsPlayerHero> PlayerHeroes { get; private set; } = new List<CardsPlayerHero>();
        /// <summary>
        /// Backing field for the active hero. Code that reads this field directly skips the
        /// CardLevels refresh that the PlayerHero getter does.
        /// </summary>
        private CardsPlayerHero playerHero;
        public CardsPlayerHero PlayerHero {
            get
            {
                // Every read rebuilds CardLevels from the card service, which dereferences the
                // hero, so reading PlayerHero before a hero is assigned throws.
                FillHeroCardLevels(playerHero);
                return playerHero;
            }
            private set { playerHero = value; }
        }

        public int Level { get; set; }
        public int Experience { get; private set; }
        public string Username { get; set; }
        public int Score { get; set; }

        [HideInInspector]
        public UnitCardArmy PlayerArmy;
        [HideInInspector]
        public List<DynamicHeroSpell> PlayerSpells;

        public ScriptableConfiguration Configuration;
        public HeroesCardUnitService CardService;
        public HeroesSpellCardService SpellCardService;

        public PlayerHeroLevelUpEvent HeroLevelupEvent;
        public PlayerCardsChangedEvent CardsChangeEvent;
        public TimedFillingRefreshedEvent FillRefreshedEvent;

        [Inject, HideInInspector]
        public BattleProgress BattleProgress;

        [Inject]
        private UnitsHealthManager healthManager;
        private PlayerArmyHealingDetails armyHealingDetails;






        private void Awake()
        {
            // When Load returns false there is no restored profile, so a new one is built here;
            // otherwise OnLoaded has already filled these members.
            if (!Load())
            {
                // Default cards go into CardService before OnCardChange is subscribed below, so
                // they don't reach UnitCardChange. The army below is then built from the service's
                // available cards.
                AddDefaultCards();
                Level = 1;
                Username = DefaultUsername;
                PlayerHeroes
                    .AddRange(Configuration
                        .DefaultHeroes
                        .Select(x => new CardsPlayerHero
                        {
                            Hero = x.Clone(),
                            Level = 1
                        }));
                // Every starting hero begins with full mana. First throws if
                // Configuration.DefaultHeroes is empty.
                PlayerHeroes.ForEach(x => x.CurrentMana = x.MaxMana);
                PlayerHero = PlayerHeroes.First();

                // Each available card becomes a full-strength stack: Count and MaxCount both take
                // the card's CardStats.Count.
                PlayerArmy = new UnitCardArmy(CardService
                    .GetAvaliableCards()
                    .Select(x => new CardUnitStack()
                    {
                        UnitTemplate = CardService.GetUnitTemplate(x.Id),
                        MaxCount = x.CardStats.Count,
                        Count = x.CardStats.Count
                    }));
                // Every starting stack is assigned to the active hero. Positions are numbered from
                // 0 in army order, so the first stack takes position 0.
                PlayerArmy.Army.ForEachWithindex((x, i) => AddUnitToHero(x, i));

                PlayerSpells = SpellCardService
                    .GetAvaliableCards()
                    .Select(x => SpellCardService.GetHeroSpell(x.Id))
                    .ToList();

            }

            // Subscribing here, after the branch, covers both restored and newly built profiles.
            CardService.OnCardChange += UnitCardChange;
            SpellCardService.OnCardChange += SpellCardChange;
            // Each configured object is cast to IPlayerDetailsInjector, so one that does not
            // implement it throws.
            foreach (var inijector in Configuration.ObjectsToInjectPlayerDetails)
                ((IPlayerDetailsInjector)inijector).Init(this);

            // InitHealing needs PlayerArmy, which exists by now on both paths.
            InitHealing();

            // Heroes added later by AddHero subscribe on their own.
            PlayerHeroes.ForEach(x => x.OnHeroStatsChange += HeroStatsStatsChanged);
        }

        private void AddDefaultCards()
        {
            foreach (var cardReward in Configuration.DefaultCards)
                CardService.AddHeroesCard(cardReward.Card.Card, cardReward.Amount);
        }




        /// <summary>
        /// Builds a map from card id to card level for each stack in the hero's army. ToDictionary
        /// would throw on a repeated id, which AddUnitToHero never adds.
        /// </summary>
        private void FillHeroCardLevels(CardsPlayerHero hero)
        {
            hero.CardLevels = hero.Units.Army
                .Select(x => CardService.GetCardDynamicStats(x.UnitTemplate.Card.Id))
                .ToDictionary(x => x.Id, y => y.Level);
        }

        public void GameFinished(GameResult combatResult)
        {
            // The local player is the entry with PlayerNumber 0; First throws if no entry has it.
            var result = combatResult.Result.First(x => x.Player.PlayerNumber == 0);
            BattleProgress.LogResult(result.Win);
            // The battle's score was added before the result is logged, so the tutorial arena's
            // win count is looked at again here.
            Configuration.ArenaConfig.ProcessArenaMove(BattleProgress, this);

            // Healing restarts after the battle, then the healing and mana timers are told to
            // refresh.
            ResumeHealing();

            FillRefreshedEvent
                .Invoke(RefreshFillArgs.Construct(TimerFillingType.Healing, TimerFillingType.Mana));
        }




        public void ResumeHealing()
        {
            // Only the active hero's stacks are resumed, while InitHealing starts healing for the
            // whole PlayerArmy.
            armyHealingDetails.RefreshArmyHeal(playerHero.Units.Army);
        }

        public void PauseHealing()
        {
            armyHealingDetails.PauseArmyHeal(playerHero.Units.Army);
        }

        private void InitHealing()
        {
            armyHealingDetails = new PlayerArmyHealingDetails(
                healthManager, Configuration, this);
            armyHealingDetails.RefreshArmyHeal(PlayerArmy.Army);
        }

        public void HealUnit(CardUnitStack unit, int healCount)
        {
            // Count is clamped to 0..MaxCount: Count 3, MaxCount 10 and healCount 9 give 10; a
            // negative healCount can't go below 0.
            unit.Count = Mathf.Clamp(unit.Count + healCount, 0, unit.MaxCount);
        }

        public void HealHeroArmy()
        {
            // Only damaged stacks of the active hero are taken, and each is filled to MaxCount;
            // for example Count 4 of 10 is healed by 6.
            var stacks = GetHeroCardArmy().Where(x => x.Stack.Count < x.Stack.MaxCount).ToList();
            foreach (var stack in stacks)
                HealUnit(stack.Stack, stack.Stack.MaxCount - stack.Stack.Count);
            // The healing timers then get the new counts of just those stacks.
            armyHealingDetails.RefreshHealCounts(stacks.Select(x => x.Stack).ToList());
        }

        public UnitHealingTimer GetUnitHealing(CardUnitStack unit)
        {
            return armyHealingDetails.GetUnitHealing(unit);
        }

        public UnitHealingTimer GetLatestHealingUnit(CardsPlayerHero hero)
        {
            return armyHealingDetails.GetLatestHealingUnit(hero.Units.Army);
        }

        private void SpellCardChange(object sender, SpellCardChange card)
        {
            // firstTime is true when no known spell has this card id, which includes an empty
            // PlayerSpells.
            var firstTime = PlayerSpells.All(x => x.Spell.Card.Id != card.Card.Id);
            if (firstTime)
            {
                var newSpell = SpellCardService.GetHeroSpell(card.Card.Id);
                PlayerSpells.Add(newSpell);
                // The new spell goes on the active hero only once the tutorial win count is
                // reached, and AddSpellToHero ignores it if the spell book is full.
                if (BattleProgress.Progress.BattlesWon >= ProgresConstants.TutorialArenaWinsNeeded)
                    AddSpellToHero(newSpell);
            }
            // The change event fires for both new and repeated cards, and the profile is saved
            // after it.
            CardsChangeEvent.Invoke(PlayerCardsChangeArgs.Construct(card.Card, firstTime));
            Save();
        }

        private void UnitCardChange(object sender, UnitCardChange card)
        {
            // A card is new when no army stack carries its id.
            var firstTime = PlayerArmy.Army.All(x => x.UnitTemplate.Card.Id != card.Card.Id);
            if (firstTime)
            {
                var cardStack = new CardUnitStack
                {
                    UnitTemplate = CardService.GetUnitTemplate(card.Card.Id),
                    Count = card.Card.CardStats.Count,
                    MaxCount = card.Card.CardStats.Count
                };
                PlayerArmy.AddStack(cardStack);
                // A new stack joins the active hero only after the tutorial wins, when a slot is
                // free and when its unit fraction matches the hero's fraction.
                if (BattleProgress.Progress.BattlesWon >= ProgresConstants.TutorialArenaWinsNeeded &&
                    GetFreePosition() != -1 && cardStack.UnitTemplate.UnitFraction == PlayerHero.Hero.Fraction)
                        AddUnitToHero(PlayerArmy.Army.First(x => x.UnitTemplate.Card.Id == card.Card.Id), GetFreePosition());
            }
            else
            {
                var basicStack = PlayerArmy.Army.FirstOrDefault(x => x.UnitTemplate.Card.Id == card.Card.Id);
                if (basicStack != null)
                {
                    // A known card takes its current stats count as MaxCount, and Count is shifted
                    // by CountChange. For example MaxCount 10 and Count 7, with a card count of 12
                    // and a CountChange of 2, give 12 and 9.
                    var countDifference = card.CountChange;
                    basicStack.MaxCount = card.Card.CardStats.Count;
                    basicStack.Count += countDifference;
                }
                // The healing timers are recalculated for the changed stack.
                armyHealingDetails.RefreshHealCounts(basicStack);
            }
            CardsChangeEvent.Invoke(PlayerCardsChangeArgs.Construct(card.Card, firstTime));
            Save();
        }

        private int GetFreePosition()
        {
            // Returns the lowest slot from 0 to ArmySize - 1 that no stack holds, or -1 when all
            // are taken. With positions {a:0, b:2} and ArmySize 4 the result is 1.
            for (int i = 0; i < playerHero.ArmySize; i++)
                if (!playerHero.StackPositions.ContainsValue(i))
                    return i;
            return -1;
        }

        private void HeroStatsStatsChanged(object sender, PlayerHeroChange e)
        {
            // A higher MaxMana refills current mana straight away; other stat changes leave mana
            // as it is.
            if (e.StatChanged == StatChanged.MaxMana)
                e.Hero.CurrentMana = e.Hero.MaxMana;
        }



        public void AddAccountExperience(int exp)
        {
            // Only account experience grows here; account Level is not recalculated.
            Experience += exp;
        }

        public void AddScore(int rewardValue)
        {
            // From is captured before the change, and Score is kept at 0 or above: Score 3 with a
            // reward of -5 gives To 0.
            var args = new IntChangeArgs { From = Score };
            Score += rewardValue;
            if (Score < 0)
                Score = 0;
            args.To = Score;
            // The arena check runs before listeners hear of the new score.
            Configuration.ArenaConfig.ProcessArenaMove(BattleProgress, this);
            OnScoreChange?.Invoke(this, args);
        }

        public void AddHeroExperience(CardsPlayerHero hero, int experiance)
        {
            // Heroes already at max level gain no experience.
            if (hero.IsMaxLevel)
                return;
            hero.Experience += experiance;

            var oldLevel = hero.Level;
            var leveledUp = false;
            // Experience is never subtracted, so each threshold is compared against the running
            // total, and one call can pass several levels. If the thresholds are 100 for level 1
            // and 250 for level 2, 300 experience takes a level 1 hero to level 3. Each level
            // gives 5 stat points and refills mana.
            while (hero.Experience >= Configuration.HeroLevelConfig.GetNextLevelExperience(hero.Level) && hero.Level < hero.Hero.MaxLevel)
            {
                hero.Level++;
                hero.StatsToDistribute += 5;
                hero.CurrentMana = hero.MaxMana;
                leveledUp = true;
            }

            // A jump over several levels raises a single event that holds both the old and new
            // level.
            if (leveledUp)
                HeroLevelupEvent.Invoke(new HeroLevelUpArgs
                {
                    Hero = hero,
                    FromLevel = oldLevel,
                    ToLevel = hero.Level
                });

            Save();
        }

        public void AddHeroExperience(int experiance)
        {
            // Goes through the field, so the active hero's CardLevels are not refreshed.
            AddHeroExperience(playerHero, experiance);
        }

        public List<ArmyStackCard> GetCardArmy()
        {
            // Pairs each army stack with its card from CardService; the cast throws for any card
            // that is not a HeroesUnitCard.
            return PlayerArmy.Army
                .Select(x => new ArmyStackCard
                {
                    Id = x.UnitTemplate.Card.Id,
                    Card = (HeroesUnitCard)CardService.GetHeroesCard(x.UnitTemplate.Card),
                    Stack = x
                })
                .ToList();
        }

        public List<ArmyStackCard> GetHeroCardArmy()
        {
            // Reads the PlayerHero property, so CardLevels are refreshed before the stacks are
            // listed.
            return PlayerHero
                .GetArmy<CardUnitStack, UnitTemplateCard>().Army
                .Select(x => new ArmyStackCard
                {
                    Id = x.UnitTemplate.Card.Id,
                    Card = (HeroesUnitCard)CardService.GetHeroesCard(x.UnitTemplate.Card),
                    Stack = x
                })
                .ToList();
        }

        public List<HeroesSpellCard> GetHeroCardSpellBook()
        {
            return playerHero
                .Spells.Collection
                .Select(x => (HeroesSpellCard)SpellCardService
                                        .GetHeroesCard(x.Spell.Card))
                .ToList();
        }

        public List<HeroesSpellCard> GetCardSpellBook()
        {
            return PlayerSpells
                .Select(x => (HeroesSpellCard)SpellCardService
                                        .GetHeroesCard(x.Spell.Card))
                .ToList();
        }

        public void AddUnitToHero(CardUnitStack stack, int position)
        {
            // A stack is added only if its card id is not already on the hero, so calling again
            // just moves its position.
            if (PlayerHero.Units.Army.All(x => x.UnitTemplate.Card.Id != stack.UnitTemplate.Card.Id))
                PlayerHero.Units.Army.Add(stack);

            // The position is stored by card id, and an existing entry is overwritten.
            if (PlayerHero.StackPositions.ContainsKey(stack.UnitTemplate.Card.Id))
                PlayerHero.StackPositions[stack.UnitTemplate.Card.Id] = position;
            else
                PlayerHero.StackPositions.Add(stack.UnitTemplate.Card.Id, position);
        }

        public void AddSpellToHero(HeroesSpellCard spellCard)
        {
            // FirstOrDefault yields null for a spell the player does not own, and the overload
            // below ignores null.
            var heroSpellCard = PlayerSpells.FirstOrDefault(x => x.Spell.Card.Id == spellCard.Id);
            AddSpellToHero(heroSpellCard);
        }

        public void AddSpellToHero(DynamicHeroSpell spellCard)
        {
            // The spell is dropped without notice once the spell book holds SpellCount entries.
            if (spellCard != null && PlayerHero.Spells.Collection.Count < PlayerHero.SpellCount)
                PlayerHero.Spells.Add(spellCard);
        }

        public void RemoveSpellFromHero(HeroesSpellCard spellCard)
        {
            // Spells are matched by card id, and an unknown spell is ignored.
            var dySpellCard = PlayerHero.Spells.Collection.FirstOrDefault(x => x.Spell.Card.Id == spellCard.Id);
            if (dySpellCard != null)
                PlayerHero.Spells.Remove(dySpellCard);
        }

        public void RemoveUnitFromHero(ArmyStackCard stack)
        {
            // Both the army entry and its position are removed, so GetFreePosition sees the slot
            // as free again.
            PlayerHero.Units.Remove(stack.Stack.UnitTemplate);
            PlayerHero.StackPositions.Remove(stack.Card.Id);
        }

        public void ChangeHero(CardsPlayerHero hero)
        {
            // Only the reference changes; the new hero's CardLevels are filled on its next
            // PlayerHero read.
            PlayerHero = hero;
            FillRefreshedEvent
                .Invoke(RefreshFillArgs.Construct(default(TimerFillingType)));
        }

        public void AddHero(Hero hero)
        {
            // Heroes are matched by the hash codes of their names. A hero already owned gains 500
            // experience instead of being added twice.
            if (PlayerHeroes.Any(x => x.Hero.name.GetHashCode() == hero.name.GetHashCode()))
            {
                var currentHero = PlayerHeroes.First(x => x.Hero.name.GetHashCode() == hero.name.GetHashCode());
                AddHeroExperience(currentHero, 500);
            }
            else
            {
                var newHero = new CardsPlayerHero
                {
                    Hero = hero,
                    Level = 1
                };
                // A new hero starts at level 1 with full mana and is subscribed like the starting
                // heroes.
                newHero.CurrentMana = newHero.MaxMana;
                PlayerHeroes.Add(newHero);
                newHero.OnHeroStatsChange += HeroStatsStatsChanged;
                CardsChangeEvent.Invoke(PlayerCardsChangeArgs.Construct(newHero, true));
            }
            Save();
        }

        public float GetUnitHealingCost(CardUnitStack cardStack)
        {
            return armyHealingDetails.GetUnitHealingCost(cardStack);
        }

        public void ChangeUsername(string newUsername)
        {
            // The profile is saved before listeners run, and the event carries the old username.
            var oldUsername = Username;
            Username = newUsername;
            Save();
            OnUsernameChanged?.Invoke(this, oldUsername);
        }

        protected override void OnLoaded(PlayerDetailsData loadeData)
        {
            // The army and spells are rebuilt first, because ConvertDataToHero links each hero to
            // these lists.
            PlayerArmy = new UnitCardArmy(
                loadeData.PlayerArmy
                .Select(x => PlayerDetailsHelper.ConvertDataToStack(x, CardService))
                .ToList());
            PlayerSpells = loadeData
                .PlayerSpells
                .Select(SpellCardService.GetHeroSpell)
                .ToList();

            Level = loadeData.Level;
            Experience = loadeData.Experience;
            Username = loadeData.Username;
            PlayerHeroes = loadeData
                .Heroes
                .Select(x => PlayerDetailsHelper.ConvertDataToHero(x, PlayerArmy, PlayerSpells))
                .ToList();
            // The active hero is found by saved name, and First throws if no restored hero
            // matches.
            PlayerHero = PlayerHeroes.First(x => x.Hero.name == loadeData.HeroName);
            Score = loadeData.Score;
        }


        protected override PlayerDetailsData OnSave()
        {
            // Each army stack saves only its card id and current Count, and the active hero is
            // saved by name, which OnLoaded matches on load.
            return new PlayerDetailsData
            {
                Level = Level,
                Experience = Experience,
                Username = Username,
                Heroes = PlayerHeroes
                    .Select(PlayerDetailsHelper.ConvertHeroToData)
                    .ToList(),
                HeroName = PlayerHero.Hero.name,
                PlayerArmy = PlayerArmy.Army
                    .Select(x => new CardStack
                    {
                        CardId = x.UnitTemplate.Card.Id,
                        Count = x.Count
                    })
                    .ToList(),
                PlayerSpells = PlayerSpells
                    .Select(x => x.Spell.Card.Id)
                    .ToList(),
                Score = Score
            };
        }
    }
}

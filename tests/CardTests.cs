// The card screen: the hero's army, spellbook and active hero, card details, upgrades for
// gold, healing wounded stacks and spending a hero's stat points; each change kept over a restart.
using System.Linq;
using _Scripts.Cards;
using _Scripts.Players;
using _Scripts.Spells;
using _Scripts.Units;
using Nordedor.Framework.Currencies.ScriptableObjects;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// These tests read and change the player's state directly through GameContext.player, drive
    /// the card screens by clicks, and use Restart to check that every change was saved.
    /// </summary>
    public class CardTests
    {
        private static PlayerDetails Player(Session game)
        {
            return game.Host.Scene.GameContext.player;
        }

        private static GameCurrency Gold(Session game)
        {
            return game.Host.Scene.GameContext.Gold;
        }

        /// <summary>
        /// First throws InvalidOperationException when the player's army has no stack of that unit.
        /// </summary>
        private static CardUnitStack Stack(Session game, string unit)
        {
            return Player(game).PlayerArmy.Army.First(x => x.UnitTemplate.name == unit);
        }

        /// <summary>
        /// Names are sorted, so the comparisons with fixed arrays do not depend on the army's
        /// order.
        /// </summary>
        private static string[] HeroUnits(Session game)
        {
            return Player(game).PlayerHero.Units.Army.Select(x => x.UnitTemplate.name).OrderBy(x => x).ToArray();
        }

        /// <summary>
        /// Every click must answer with an empty string; on failure, the message is the answer
        /// followed by the screen. The one-second wait after each click lets the next button appear
        /// before it is clicked.
        /// </summary>
        private static void Open(Session game, params string[] clicks)
        {
            foreach (var click in clicks)
            {
                var answer = game.Do("click " + click);
                Assert.True(answer == "", answer + game.Screen);
                game.Host.Wait(1);
            }
        }

        // Heal time of a second a unit, one price for every rarity.
        private static void ShortHealing()
        {
            // Edits the loaded config asset. Given as beforeScene, it is applied again before each
            // start, restarts included.
            var config = Resources.Load<UnitConfigurations>("Config/UnitConfig");
            config.HealTime = 1;
            config.HealTimePerRarity = 0;
        }

        // A stack losing units in a fight: fewer units, then healing resumes as after the battle.
        private static void Wound(Session game, string unit, int count)
        {
            // The count is set directly, as a lost fight would leave it. ResumeHealing then starts
            // the timers on the new shortfall.
            Stack(game, unit).Count = count;
            Player(game).ResumeHealing();
        }

        [Fact]
        public void TheDeckPutsUnitsAndSpellsOnTheHeroAndChangesTheHero()
        {
            using (var game = new Session())
            {
                var spells = Player(game).SpellCardService;
                // Adds one Fireball card to the spell cards, so that the Spells tab can put it on
                // the hero.
                spells.AddHeroesCard(spells.GetHeroesCard(Resources.Load<HeroSpell>("Data/Spells/Fireball").Card), 1);
                // Dropping Griffin leaves the hero with Swordsman alone.
                Open(game, "Cards", "Griffin", "Drop");
                Assert.Equal(new[] { "Swordsman" }, HeroUnits(game));
                Open(game, "Spells", "Fireball", "Use");
                Assert.Equal("Fireball", Player(game).PlayerHero.Spells.Collection.Single().Spell.Card.Name);

                game.Restart();
                Assert.Equal(new[] { "Swordsman" }, HeroUnits(game));
                // Griffin goes back on the hero and Fireball comes off, before the hero is
                // switched.
                Open(game, "Cards", "Griffin", "Use", "Spells", "Fireball", "Drop");
                Assert.Equal(new[] { "Griffin", "Swordsman" }, HeroUnits(game));
                Assert.Empty(Player(game).PlayerHero.Spells.Collection);
                Open(game, "Heroes", "Necromancer", "Use");
                Assert.Equal("Necromancer", Player(game).PlayerHero.Hero.name);

                game.Restart();
                Assert.Equal("Necromancer", Player(game).PlayerHero.Hero.name);
                // The Knight, now inactive, keeps the army and empty spellbook it had when the
                // switch was made.
                var knight = Player(game).PlayerHeroes.First(x => x.Hero.name == "Knight");
                Assert.Equal(new[] { "Griffin", "Swordsman" }, knight.Units.Army.Select(x => x.UnitTemplate.name).OrderBy(x => x));
                Assert.Empty(knight.Spells.Collection);
                Open(game, "Cards");
                Assert.Contains("Name: Necromancer", game.Screen);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void DetailsOpenForOwnedLockedAndHeroCardsAndStepThroughTheList()
        {
            using (var game = new Session())
            {
                Open(game, "Cards", "Griffin", "Info");
                Assert.Contains("Description: Swift flying beast of the Castle.", game.Screen);
                // Griffin comes first in the list, so there is a Next but no Previous; after Next,
                // Swordsman is the last.
                Assert.Contains("[Next]", game.Screen);
                Assert.DoesNotContain("[Previous]", game.Screen);
                Open(game, "Next");
                Assert.Contains("Name: Swordsman", game.Screen);
                Assert.DoesNotContain("[Next]", game.Screen);
                Open(game, "Previous", "Close", "Skeleton");
                Assert.Contains("Fraction: Necropolis", game.Screen);
                // Skeleton is not owned: it has no units to show and no upgrade button.
                Assert.Contains("Units: -", game.Screen);
                Assert.DoesNotContain("[UpgradeButton]", game.Screen);
                Open(game, "Close", "Knight", "Info");
                Assert.Contains("Description: A steadfast commander of the Castle.", game.Screen);
                // The hero's details alone: not those of the card opened before.
                Assert.DoesNotContain("Name: Skeleton", game.Screen);
                Open(game, "Next");
                Assert.Contains("Name: Necromancer", game.Screen);
                Open(game, "Close");
                Assert.Contains("[HealAll]", game.Screen);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void ACardWithEnoughCopiesIsUpgradedForGold()
        {
            using (var game = new Session())
            {
                Open(game, "Cards", "Griffin", "Info");
                // 4 copies held, 2 needed for the next level.
                Assert.Contains("Cards: 4/2", game.Screen);
                Open(game, "UpgradeButton");
                // The upgrade's gold is taken at once, and the Restart below shows that it is
                // saved.
                Assert.Equal(300, Gold(game).Value);
                Assert.Contains("Level: 4", game.Screen);

                game.Restart();
                Assert.Equal(300, Gold(game).Value);
                Open(game, "Cards", "Griffin", "Info");
                Assert.Contains("Level: 4", game.Screen);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void UpgradeCostFollowsRarityAndLevelAndWithoutGoldOrCopiesTheShopOpens()
        {
            using (var game = new Session())
            {
                var spells = Player(game).SpellCardService;
                spells.AddHeroesCard(spells.GetHeroesCard(Resources.Load<HeroSpell>("Data/Spells/Fireball").Card), 10);
                // Common Swordsman at level 2 needs 20 cards and 150 gold for level 3; common Fireball 10 cards and 50 gold.
                Open(game, "Cards", "Swordsman", "Info", "UpgradeButton");
                game.Host.Wait(2);
                Assert.Contains("Cards: 20/20", game.Screen);
                Assert.Contains("Cost: 150", game.Screen);
                Open(game, "Close", "Spells", "Fireball", "Info");
                Assert.Contains("Cards: 10/10", game.Screen);
                Assert.Contains("Cost: 50", game.Screen);
                Open(game, "UpgradeButton");
                Assert.Equal(400, Gold(game).Value);
                Assert.Equal(2, spells.GetCardDynamicStats(1).Level);

                Gold(game).Value = 149;
                Open(game, "Close", "Army", "Swordsman", "Info", "UpgradeButton");
                // 149 is one gold short of the 150 cost, so the offers shop opens. The gold and
                // the card's level stay as they were.
                Assert.Contains("Caption: Card offers", game.Screen);
                Assert.Equal(149, Gold(game).Value);
                Assert.Equal(2, Player(game).CardService.GetCardDynamicStats(Stack(game, "Swordsman").UnitTemplate.Card.Id).Level);

                // Epic Griffin with 4 cards: 2 cards and 200 gold, then 4 and 600; the next level needs 8 cards.
                Gold(game).Value = 5000;
                Open(game, "Cards", "Griffin", "Info", "UpgradeButton");
                game.Host.Wait(2);
                // 5000 − 200 = 4800 for the first Griffin upgrade.
                Assert.Equal(4800, Gold(game).Value);
                Assert.Contains("Cost: 600", game.Screen);
                Open(game, "UpgradeButton");
                game.Host.Wait(2);
                // 4800 − 600 = 4200 for the second.
                Assert.Equal(4200, Gold(game).Value);
                Assert.Contains("Cards: 4/8", game.Screen);
                Assert.DoesNotContain("[UpgradeButton]", game.Screen);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void WoundedStacksHealOnTheirTimersAlsoWhileTheGameIsClosed()
        {
            using (var game = new Session(ShortHealing))
            {
                // With ShortHealing, each missing unit heals in one second, whatever the unit's
                // rarity.
                Wound(game, "Swordsman", 5);
                Open(game, "Cards");
                Assert.Contains("Units: 5/20", game.Screen);
                // Thread.Sleep lets real time pass without frames. The 2.2 seconds plus the
                // one-second wait heal two or three of the fifteen missing units: 5 + 2 = 7 and 5
                // + 3 = 8.
                System.Threading.Thread.Sleep(2200);
                game.Host.Wait(1);
                Assert.InRange(Stack(game, "Swordsman").Count, 7, 8);
                Assert.Contains("Units: " + Stack(game, "Swordsman").Count + "/20", game.Screen);

                // A battle pauses the healing: the units lost in it heal anew, and the ones healed before it not again.
                Player(game).PauseHealing();
                Wound(game, "Swordsman", 4);
                game.Host.Wait(0.5f);
                // Half a second is too short for a second unit, so at most one unit has healed
                // since the second wound.
                Assert.InRange(Stack(game, "Swordsman").Count, 4, 5);

                // The timers are saved and go on after a restart.
                var swordsmen = Stack(game, "Swordsman").Count;
                game.Restart();
                // The sleep starts after the restart, so the rise comes from the saved timers
                // going on in the new start.
                System.Threading.Thread.Sleep(1200);
                game.Host.Wait(1);
                Assert.True(Stack(game, "Swordsman").Count > swordsmen);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void WoundedStacksHealAtOnceForGoldOneStackOrTheWholeArmy()
        {
            using (var game = new Session())
            {
                // 15 gold a missing unit of the epic Griffin, 5 of the common Swordsman.
                Wound(game, "Griffin", 1);
                Open(game, "Cards", "Griffin", "Info");
                // Three Griffins are missing (4 − 1), and 3 × 15 = 45.
                Assert.Contains("Cost: 45", game.Screen);
                Open(game, "Heal");
                // 455 + 45 = 500 before the heal.
                Assert.Equal(455, Gold(game).Value);
                Assert.Equal(4, Stack(game, "Griffin").Count);
                Assert.DoesNotContain("[Heal]", game.Screen);

                Wound(game, "Griffin", 2);
                Wound(game, "Swordsman", 10);
                Open(game, "Close", "HealAll");
                // 2 Griffins × 15 plus 10 Swordsmen × 5 gives 30 + 50 = 80, and 455 − 80 = 375.
                Assert.Equal(375, Gold(game).Value);
                Assert.Equal(4, Stack(game, "Griffin").Count);
                Assert.Equal(20, Stack(game, "Swordsman").Count);
                Assert.Contains("Units: 20/20", game.Screen);

                game.Restart();
                Assert.Equal(375, Gold(game).Value);
                Assert.Equal(4, Stack(game, "Griffin").Count);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void PaidHealingWithoutTheWholeSumHealsNothing()
        {
            using (var game = new Session())
            {
                Gold(game).Value = 45;
                Wound(game, "Griffin", 1);
                Wound(game, "Swordsman", 19);
                Open(game, "Cards", "HealAll");
                // The army needs 3 × 15 + 1 × 5 = 50 gold, more than the 45 held, so no stack is
                // healed, not even one the 45 would cover.
                Assert.Equal(45, Gold(game).Value);
                Assert.Equal(1, Stack(game, "Griffin").Count);
                Assert.Equal(19, Stack(game, "Swordsman").Count);
                Open(game, "Griffin", "Info");
                Assert.Contains("Cost: 45", game.Screen);
                // One gold short of the Griffin's own 45, so Heal opens the offers shop instead of
                // healing.
                Gold(game).Value = 44;
                Open(game, "Heal");
                Assert.Contains("Caption: Card offers", game.Screen);
                Assert.Equal(1, Stack(game, "Griffin").Count);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void AHeroThatLevelledUpSpendsItsStatPoints()
        {
            using (var game = new Session())
            {
                // 100 experience raises the Knight to level 2 with five stat points.
                Player(game).AddHeroExperience(100);
                Open(game, "Cards", "Knight", "Info");
                Assert.Contains("Points: 5", game.Screen);
                Open(game, "AddAttack", "AddMagic");
                Assert.Contains("Attack: 2 / 10", game.Screen);
                // One point each for Attack and Magic leaves 5 − 2 = 3.
                Assert.Contains("Points: 3", game.Screen);

                game.Restart();
                var knight = Player(game).PlayerHero;
                Assert.Equal(2, knight.Level);
                Assert.Equal(3, knight.StatsToDistribute);
                Assert.Equal(2, knight.Hero.Stats.Attack);
                Assert.Equal(2, knight.Hero.Stats.Magic);
                // After the restart, mana starts at its maximum, including the raise that Magic
                // brought.
                Assert.Equal(knight.MaxMana, knight.CurrentMana);
                Open(game, "Cards", "Knight", "Info");
                Assert.Contains("Magic: 2 / 10", game.Screen);
                Assert.Equal(0, game.Exceptions);
            }
        }
    }
}

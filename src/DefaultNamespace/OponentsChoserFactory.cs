/*
 * Builds a computer-controlled opponent for a battle from rank presets set up in the editor.
 * GetMeOponent picks the rank preset that matches the player's score. It then creates the hero,
 * fills its army toward a target army score and fills its spellbook, and returns the spell cast
 * chance with the hero. Army strength is measured by ComputeUnitScore, which scales a unit's
 * danger value by a rarity-based factor per level and by its attack and defense danger values. The
 * same scoring drives the preset-based army and a second builder that mirrors the player's army
 * unit by unit and balances it with AddToArmy and ReduceArmy. Win and lose streaks shift the score
 * tolerance and the hero's level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Scripts.Cards;
using _Scripts.Cards.Spells;
using _Scripts.Fractions;
using _Scripts.Game.Progress;
using _Scripts.Heroes;
using _Scripts.Players;
using _Scripts.Rewards;
using _Scripts.Spells;
using _Scripts.UI.FightDetailPopup;
using _Scripts.Units;
using _Scripts.Utils;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.MetaCards;
using UnityEngine;

namespace DefaultNamespace
{
    [CreateAssetMenu(menuName = "Heroes/Oponents/OponentFactory")]
    public class OponentsChoserFactory : ScriptableObject
    {
        /// <summary>
        /// When set, the target army score is drawn at random from the preset's range rather than
        /// following the player's own army score.
        /// </summary>
        public bool RandomPower;

        /// <summary>
        /// Hero pool used when the chosen rank preset has no hero collection of its own.
        /// </summary>
        public HeroColection DefaultHeroes;

        [BetterList("Rank {0}", "Rank")]
        public List<RankOponentsPreset> RankOponents;
        
        
        /// <summary>
        /// Scale factors for the preset score limits, matched by the preset's index in RankOponents
        /// rather than by the player's score.
        /// </summary>
        [BetterList("Rank {0}", "Rank")]
        public List<ArmyPowerModificator> Modificators;

        public GeneratedOponent GetMeOponent(PlayerDetails player, BattleProgressState progres)
        {
            var oponent = new GeneratedOponent();
            // Falls back to the preset matching a score 100 lower, then to the last preset, so a
            // score above every range still gets an opponent.
            var oponents = RankOponents.FirstOrDefault(x => x.InRange(player.Score)) 
                          ?? RankOponents.FirstOrDefault(x => x.InRange(player.Score - 100))
                          ?? RankOponents.Last();
            oponent.OponentHero = GetHero(oponents, player, progres);
            // Runs after the hero is built because it reads the hero's fraction and army size and
            // fills its Units, CardLevels and StackPositions.
            FillArmy(oponents, oponent.OponentHero, player, progres);
            oponent.CastChance = FillSpellbook(oponents, oponent.OponentHero, player, progres);
            return oponent;
        }

        private CardsPlayerHero GetHero(RankOponentsPreset oponents, PlayerDetails player,
            BattleProgressState progres)
        {
            var hero = oponents.Heroes != null ? oponents.Heroes.Heroes.SelectRandom().Clone() :
                DefaultHeroes.Heroes.SelectRandom().Clone();
            var cardHero = new CardsPlayerHero(){ Hero = hero, Level = GetLevel(player.PlayerHero, progres)};
            cardHero.CurrentMana = cardHero.MaxMana;
            // Each level above 1 grants five random stat increments of 1 to 5, since integer
            // Random.Range excludes its upper bound; a level-3 hero gets 10 increments.
            for (var i = 0; i < (cardHero.Level - 1) * 5; i++)
                cardHero.AddStat(UnityEngine.Random.Range(1, 6));
            return cardHero;
        }

        private void FillArmy(RankOponentsPreset preset, CardsPlayerHero opponent, PlayerDetails player, BattleProgressState progres)
        {
            var tol = GetTolerance(progres);
            // With RandomPower, a random score between the scaled preset limits plus a random
            // tolerance offset; otherwise the player's hero army score plus the offset. Either way
            // it is clamped into the limits, e.g. a player score of 4000 and an offset of -300
            // with limits 2000–3500 gives 3500.
            var oponentScore = RandomPower ? Mathf.Clamp((UnityEngine.Random.Range(PresetArmyScoreMin(preset), ArmyScorePresetMax(preset)) + UnityEngine.Random.Range(tol.x, tol.y)), 
                PresetArmyScoreMin(preset), ArmyScorePresetMax(preset)) :
                Mathf.Clamp(ComputeHeroArmyScore(player.PlayerHero) + UnityEngine.Random.Range(tol.x, tol.y), 
                    PresetArmyScoreMin(preset), ArmyScorePresetMax(preset));
            var oponentArmy = preset.GetArmy();
            
            
            // The target score is split evenly over the preset's unit slots, e.g. 3000 over 4
            // slots is 750 each.
            float oponentsDifPerUnit = (oponentScore / oponentArmy.RarityUnits.Count);
            Stack<int> positions = new Stack<int>();
            var arraySize = oponentArmy.RarityUnits.Count < opponent.ArmySize ? opponent.ArmySize : oponentArmy.RarityUnits.Count;
            for (var i = 1; i < arraySize - 1; i++)
                positions.Push(i);
            
            // Pushed last so they pop first. With arraySize 5 the pops give 4, 0, 3, 2, 1, so the
            // first two units take the two ends and the rest fill inward from the back.
            positions.Push(0);
            positions.Push(arraySize - 1);

            // Units are handled one rarity at a time. Within a rarity group, the first pick must
            // share the hero's fraction and each later pick must come from a fraction not yet used
            // in that group.
            var g = oponentArmy.RarityUnits.GroupBy(x => x.Value);
            foreach (var item in g)
            {
                var used = new List<Fraction>();
                foreach (var rarity in item)
                {
                    var unit = HeroesScriptableObjectsLoader.Instance
                        .GetAll<UnitTemplateCard>()
                        .Where(x => x.Card.Rarity == rarity && 
                                    (used.Any()  ? !used.Contains(x.UnitFraction) : opponent.Hero.Fraction == x.UnitFraction))
                        .ToList().SelectRandom();
                    used.Add(unit.UnitFraction);
                    // The level is drawn between the lowest and highest level in the player's card
                    // army, both included, and kept to 1–13.
                    int level =
                        Mathf.Clamp(
                            UnityEngine.Random.Range(player.GetCardArmy().Min(x => x.Card.CardStats.Level), 
                                player.GetCardArmy().Max(x => x.Card.CardStats.Level) + 1), 1, 13);
                    var power = ComputeUnitScore(unit, level);
                    // The stack size is the slot score divided by one unit's score, rounded, so
                    // 750 over a unit score of 200 gives 4. A zero or negative result, or a unit
                    // score that isn't positive, falls back to one unit.
                    float difPower = Mathf.Round(oponentsDifPerUnit / power);
                    if(difPower <= 0 || power <= 0 )
                        difPower = 1;

                    UnitPower unitPower = new UnitPower()
                    {
                        Unit = new CardUnitStack()
                        {
                            UnitTemplate = unit,
                            Count = Mathf.RoundToInt(difPower)
                        },
                        Level = level,
                        Power = power
                    };
                    // The hero's army, level table and position table are all keyed by card id.
                    opponent.Units.AddStack(unitPower.Unit);
                    opponent.CardLevels.Add(unitPower.Unit.UnitTemplate.Card.Id, unitPower.Level);
                    opponent.StackPositions.Add(unitPower.Unit.UnitTemplate.Card.Id, positions.Pop());
                }
            }
           
          
        }

        private int ArmyScorePresetMax(RankOponentsPreset preset)
        {
            // The first modificator whose range covers the preset's index scales the maximum, e.g.
            // 1.2 × 5000 = 6000. Without a match, the preset value is used unchanged.
            ArmyPowerModificator mod = Modificators.FirstOrDefault(x => x.IsInRange(RankOponents.IndexOf(preset)));
            if (mod != null)
                return Mathf.RoundToInt(mod.MaxModificator * preset.ArmyScoreMax);
            return preset.ArmyScoreMax;
        }
        
        private int PresetArmyScoreMin(RankOponentsPreset preset)
        {
            // Same lookup as ArmyScorePresetMax, applied to the minimum with MinModificator.
            ArmyPowerModificator mod = Modificators.FirstOrDefault(x => x.IsInRange(RankOponents.IndexOf(preset)));
            if (mod != null)
                return Mathf.RoundToInt(mod.MinModificator * preset.ArmyScoreMin);
            return preset.ArmyScoreMin;
        }

        private float FillSpellbook(RankOponentsPreset preset, CardsPlayerHero opponent, PlayerDetails player, BattleProgressState progres)
        {
            var oponentSpellbook = preset.GetSpellBook();

            foreach (var spell in oponentSpellbook.Spells)
            {
                
                // Each spell's level is drawn between the player's lowest and highest spell
                // levels, both included, and kept to 1–13. With an empty player spellbook it is 1.
                int level =player.GetCardSpellBook().Any() ? 
                    Mathf.Clamp(
                        UnityEngine.Random.Range(player.GetCardSpellBook().Min(x => x.CardStats.Level), 
                            player.GetCardSpellBook().Max(x => x.CardStats.Level) + 1), 1, 13) : 1;

                opponent.Spells.Add(new DynamicHeroSpell()
                {
                    Spell = spell, 
                    Stats = new CardStats()
                    {
                        Id = spell.Card.Id, 
                        Level = level
                    }
                });
            }
            // Converts the percentage to a 0–1 chance, e.g. 35 becomes 0.35.
            return oponentSpellbook.CastSpellPropability/100;
        }

        /// <summary>
        /// Builds the army by mirroring the player's army rather than from a preset; arena rank 0
        /// skips mirroring entirely.
        /// </summary>
        private void FillArmy(CardsPlayerHero opponent, PlayerDetails player, BattleProgressState progres, bool fractionByHero= false)
        {
            if (progres.ArenaProgres.ArenaRank == 0)
            {
                 // At arena rank 0 the opponent gets a single level-1 stack of a random rarity-1
                 // unit, with three units plus one per battle won.
                 var unit = HeroesScriptableObjectsLoader.Instance
                     .GetAll<UnitTemplateCard>()
                     .Where(x => x.Card.Rarity.Value == 1)
                     .ToList().SelectRandom();
                 
                            opponent.Units.AddStack(new CardUnitStack()
                            {
                                UnitTemplate = unit, 
                                Count = 3 + progres.BattlesWon, 
                                MaxCount = 3 + progres.BattlesWon
                            });
                            opponent.CardLevels.Add(unit.Card.Id, 1);
                            return;
            }
            //get power of deffault units:
            if (DeafultFirstArmy(opponent, player, fractionByHero))
            {
                // Balancing only runs when the mirror was built from the player's own units; a
                // mirror of the default cards is kept as built.
                var score = ComputePlayerArmyScore(player);
                var oponentScore = ComputeHeroArmyScore(opponent);
                //Balance if needed:
                var tol = GetTolerance(progres);
                // The first difference adds a rank bonus of (8 − rank) × 150, e.g. 750 at rank 3.
                // The difference recomputed inside the loop leaves this bonus out.
                float difOfPowers = oponentScore + ((8 - progres.ArenaProgres.ArenaRank) * 150) - score;
                //Try to balance this in 15 steps, it should be enough....
                for (var i = 0; (difOfPowers < tol.x || difOfPowers > tol.y) && i < 15; i++)
                {
                    // A shortfall below tol.x adds units worth the gap, and an excess above tol.y
                    // removes units worth the excess. At most 15 passes run, so the difference can
                    // still end outside the tolerance.
                    if (difOfPowers < tol.x)
                        AddToArmy(opponent, player, -(difOfPowers - tol.x));
                    if (difOfPowers > tol.y)
                        ReduceArmy(opponent, player, (difOfPowers - tol.y));
                    difOfPowers = ComputeHeroArmyScore(opponent) - score;
                }
            }
        }

        private void ReduceArmy(CardsPlayerHero opponent, PlayerDetails player, float power)
        {
            // Scores one unit of each stack at its level, then picks the stack whose single-unit
            // score is nearest the power to remove; on a tie the later stack wins.
            var units = opponent.Units.Army.ToDictionary(x => x.UnitTemplate.Card.Id, 
                y => ComputeUnitScore(y.UnitTemplate, opponent.CardLevels[y.UnitTemplate.Card.Id]));
            var closest = units.Aggregate((x, y) => Math.Abs(x.Value - power) < Math.Abs(y.Value - power) ? x : y);
            var unit =  opponent.Units.Army.First(x => x.UnitTemplate.Card.Id == closest.Key);
            // Removes about power / unit-score units, never more than the stack holds. A stack of
            // one, or one that would be emptied, is dropped, together with its level entry.
            if (unit.Count > 1 && unit.Count > (int)(power / closest.Value))
                unit.Count -= Mathf.Clamp((int)(power / closest.Value), 0, unit.Count);
            else
            {
                opponent.Units.Remove(unit.UnitTemplate);
                opponent.CardLevels.Remove(unit.UnitTemplate.Card.Id);
            }
        }

        private void AddToArmy(CardsPlayerHero opponent, PlayerDetails player, float power)
        {
            var units = opponent.Units.Army.ToDictionary(x => x.UnitTemplate.Card.Id, 
                y => ComputeUnitScore(y.UnitTemplate, opponent.CardLevels[y.UnitTemplate.Card.Id]));
            var closest = units.Aggregate((x, y) => Math.Abs(x.Value - power) < Math.Abs(y.Value - power) ? x : y);
            var unit =  opponent.Units.Army.First(x => x.UnitTemplate.Card.Id == closest.Key);
            // Adds whole units only, so power 900 at a unit score of 300 adds 3, and power below
            // one unit's score adds none.
            unit.Count += (int)(power / closest.Value);
        }

        private bool DeafultFirstArmy(CardsPlayerHero opponent, PlayerDetails player, bool fractionByHero = false)
        {
            // Prices the configuration's default cards at level 1 and the player's current stacks
            // at their card levels, each as unit score × count.
            var deffaultPower = player.Configuration.DefaultCards.Select(x =>
            {
                var up = new UnitPower()
                {
                    Unit = new CardUnitStack()
                    {
                        UnitTemplate = x.Card,
                        Count = x.Amount
                    },
                    Level = 1, 
                    Power = ComputeUnitScore(x.Card, 1)
                };
                return up;
            }).ToList();
            var playerPower = player.PlayerHero.Units.Army.Select(x => new UnitPower()
            {
                Unit = x,
                Level = player.PlayerHero.CardLevels[x.UnitTemplate.Card.Id],
                Power = ComputeUnitScore(x.UnitTemplate,
                    player.PlayerHero.CardLevels[x.UnitTemplate.Card.Id])
            }).ToList();
            // The stronger of the two armies is mirrored. The result is true when the player's own
            // units were used and false when the default cards were.
            if (deffaultPower.Sum(x => x.Power * x.Unit.Count) > playerPower.Sum(x => x.Power * x.Unit.Count))
            {
                foreach (var item in deffaultPower)
                {
                    var oponentUnit = CreateCounterPart(item, opponent, fractionByHero);
                    // A counterpart with no matching unit comes back with a null Unit and is
                    // skipped.
                    if (oponentUnit.Unit != null)
                    {
                        opponent.Units.AddStack(oponentUnit.Unit);
                        opponent.CardLevels.Add(oponentUnit.Unit.UnitTemplate.Card.Id, oponentUnit.Level);
                    }
                }
                return false;
            }
            else
            {
                foreach (var item in playerPower)
                {
                    var oponentUnit = CreateCounterPart(item, opponent, fractionByHero);
                     if (oponentUnit.Unit != null)
                     {
                        opponent.Units.AddStack(oponentUnit.Unit);
                        opponent.CardLevels.Add(oponentUnit.Unit.UnitTemplate.Card.Id, oponentUnit.Level);
                     }
                       
                }
                return true;
            }
        }

        private UnitPower CreateCounterPart(UnitPower unit, CardsPlayerHero opponent, bool fractionByHero = false)
        {
            // Candidates share the source unit's rarity, are not already in the opponent's army
            // and, with fractionByHero, belong to the hero's fraction.
            var oponentUnit = HeroesScriptableObjectsLoader.Instance
                .GetAll<UnitTemplateCard>()
                .Where(x => x.Card.Rarity == unit.Unit.UnitTemplate.Card.Rarity && opponent.Units.Army.All(y => y.UnitTemplate.Card.Id != x.Card.Id) && (!fractionByHero || x.UnitFraction == opponent.Hero.Fraction))
                .ToList().SelectRandom();
            if (oponentUnit == null)
                return new UnitPower() { };
            
               
            // Integer Random.Range(-1, 1) gives -1 or 0, so the counterpart is the same level or
            // one lower, kept to 1–13.
            var level = Mathf.Clamp(unit.Level + UnityEngine.Random.Range(-1, 1), 1, 13);
            var power = ComputeUnitScore(oponentUnit, level);
            // The count keeps the stack's total score, so 10 units at 200 each against a
            // counterpart scoring 250 gives 8.
            var count = (unit.Unit.Count * unit.Power) / power;
            return new UnitPower()
            {
                Unit = new CardUnitStack()
                {
                    UnitTemplate = oponentUnit,
                    Count = Mathf.RoundToInt(count)
                },
                Level = level, 
                Power = power
            };
        }
        
        /// <summary>
        /// Uses the same selection, levelling and count rules as CreateCounterPart.
        /// </summary>
        private UnitPower CreateUnit(UnitPower unit, CardsPlayerHero opponent, bool fractionByHero = false)
        {
            var oponentUnit = HeroesScriptableObjectsLoader.Instance
                .GetAll<UnitTemplateCard>()
                .Where(x => x.Card.Rarity == unit.Unit.UnitTemplate.Card.Rarity && opponent.Units.Army.All(y => y.UnitTemplate.Card.Id != x.Card.Id) && (!fractionByHero || x.UnitFraction == opponent.Hero.Fraction))
                .ToList().SelectRandom();
            if (oponentUnit == null)
                return new UnitPower() { };
            

            var level = Mathf.Clamp(unit.Level + UnityEngine.Random.Range(-1, 1), 1, 13);
            var power = ComputeUnitScore(oponentUnit, level);
            var count = (unit.Unit.Count * unit.Power) / power;
            return new UnitPower()
            {
                Unit = new CardUnitStack()
                {
                    UnitTemplate = oponentUnit,
                    Count = Mathf.RoundToInt(count)
                },
                Level = level,
                Power = power
            };
        }

        /// <summary>
        /// Returns the allowed range for the opponent's army score minus the player's. Lose streaks
        /// are checked before win streaks. From rank 3 with no streak the range is -100 to rank ×
        /// 100, e.g. -100 to 500 at rank 5.
        /// </summary>
        private Vector2 GetTolerance(BattleProgressState progress)
        {
            if (progress.ArenaProgres.ArenaRank < 3)
            {
                if (progress.LoseStreak > 0)
                    return new Vector2(-2000, -700);
                if (progress.WinnStreak > 4)
                    return new Vector2(1000, 3000);
                if (progress.WinnStreak > 2)
                    return new Vector2(500, 2000);
                return new Vector2(-1500, -100);
            }
            else
            {
                if (progress.LoseStreak > 1)
                    return new Vector2(-1000, -100);
                if (progress.WinnStreak > 4)
                    return new Vector2(1000, 2000);
                if (progress.WinnStreak > 2)
                    return new Vector2(350, 1500);
                return new Vector2(-100, progress.ArenaProgres.ArenaRank * 100);
            }
        }

      


        /// <summary>
        /// Gives two random stat increments of 1 to 5 per level above 1, against the five that
        /// GetHero gives.
        /// </summary>
        private CardsPlayerHero CreateHero(CardsPlayerHero myHero, Hero oponent, BattleProgressState progres)
        {
            var hero = oponent.Clone();
            var cardHero = new CardsPlayerHero(){ Hero = hero, Level = GetLevel(myHero, progres)};

            for (var i = 0; i < (cardHero.Level - 1) * 2; i++)
                cardHero.AddStat(UnityEngine.Random.Range(1, 6));
           

            return cardHero;
        }

        /// <summary>
        /// A lose streak above 2 puts the opponent one level below the player's hero, and a win
        /// streak above 2 puts it one level above; the lose streak is checked first.
        /// </summary>
        private int GetLevel(CardsPlayerHero myHero, BattleProgressState progres)
        {
            if(progres.LoseStreak > 2) 
                return myHero.Level - 1;
            if(progres.WinnStreak > 2) 
                return myHero.Level + 1;
            return myHero.Level;
        }

        /// <summary>
        /// Adds the score of every spell in the hero's spellbook to the army score.
        /// </summary>
        private float ComputePlayerPowerScore(PlayerDetails player)
        {
            var armyPower = ComputePlayerArmyScore(player);
            var spells = player.PlayerHero.Spells.Collection.Sum(x => PlayeSpellScore(x));
            return armyPower + spells;
        }

        private float ComputePlayerArmyScore(PlayerDetails player)
        {
            // Reads each card's level from the player's card data, not from the CardLevels table
            // that ComputeHeroArmyScore uses.
            return player.GetHeroCardArmy()
                .Sum(x => ComputeUnitScore(x.Stack.UnitTemplate, x.Card.CardStats.Level) * x.Stack.Count);
        }

        public static float ComputeHeroArmyScore(CardsPlayerHero player)
        {
            // Expects a CardLevels entry for every stack's card id.
            return player.Units.Army.Sum(x => ComputeUnitScore(x.UnitTemplate, player.CardLevels[x.UnitTemplate.Card.Id]) * x.Count);
        }
        
        public static float ComputeHeroSpellbookScore(CardsPlayerHero player)
        {
            return player.Spells.Collection.Sum(x => PlayeSpellScore(x));
        }
        
        public static float ComputeUnitScore(IUnitTemplate unittmpl, int level)
        {
            
            // A legacy UnitTemplate (the campaign's, the versus setup's) has no card to score by: it scores 0.
            var unit = unittmpl as UnitTemplateCard;
            if (unit == null)
                return 0;
            // The score is DangerValue × modifier^level × (1 + attack danger/100) × (1 + defense
            // danger/100). For example, DangerValue 100 at rarity 1 and level 2 gives 100 × 1.025²
            // = 105.06; attack danger 20 raises it to 126.08 and defense danger 10 to 138.68.
            float score = unit.DangerValue;
            float modifier = GetCardLevelModificator(unit.Card);
            for (int i = 0; i < level; i++)
                score *= modifier;
            var attckMod = (float) unit.GetAttack(level).DangerValue / 100;
            score *= (1 + attckMod);
            var defMod = (float) unit.GetDeffense(level).DangerValue / 100;
            score *= (1 + defMod);
            return score;
        }

        private static float GetCardLevelModificator(IGameCard card)
        {
            // The growth factor per level rises with rarity; a rarity outside 1–7 gets 1, so its
            // score doesn't grow with level.
            switch (card.Rarity.Value)
            {
                case 1:
                    return 1.025f;
                case 2:
                    return 1.028f;
                case 3:
                    return 1.031f;
                case 4:
                    return 1.035f;
                case 5:
                    return 1.04f;
                case 6:
                    return 1.055f;
                case 7:
                    return 1.085f;
            }

            return 1;
        }

        private static float PlayeSpellScore(DynamicHeroSpell spell)
        {
            // A spell's score is its danger value minus its mana cost at the spell's level, so the
            // score can be negative.
            var spellCardStats = spell.Spell.Card.GetCardStats(spell.Stats.Level);
            return spell.Spell.SpellDangerValue() - spellCardStats.ManaCost;
        }
    }
}

// The arena battle: the Battle button, through the pre-fight popup when the army is
// wounded, flies the camera into the battle against a generated opponent; the battle is played by clicks, by the
// AI or by auto-fight to its result popup, whose rewards and losses stay with the player; the versus battle
// between two armies of unit templates; then the battle's rules through the game's code.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using _Scripts.Boothstrap;
using _Scripts.Cards;
using _Scripts.Game;
using _Scripts.Players;
using _Scripts.Spells;
using _Scripts.UI.Rewards;
using _Scripts.UI.SetupScreen;
using _Scripts.Units;
using _Scripts.Units.UnitDefenseTypes;
using External_Assets.TBS_Framework.Scripts.Core;
using Nordedor.Framework.Core.Serialization;
using Nordedor.Framework.Core.Singleton;
using UnityEngine;
using Pointer = UnityEngine.Host.Pointer;
using Xunit;

namespace Tests
{
    public class BattleTests
    {
        // A fixed seed.
        private static void Fresh()
        {
            Random.InitState(7);
        }

        private static PlayerDetails Player(Session game)
        {
            return game.Host.Scene.GameContext.player;
        }

        private static void Click(Session game, string name, float wait = 1)
        {
            var answer = game.Do("click " + name);
            Assert.True(answer == "", answer + game.Screen);
            game.Host.Wait(wait);
        }

        private static GridCombatStateMachine Grid()
        {
            return Object.FindObjectOfType<GridCombatStateMachine>();
        }

        private static IUnit Unit(string name)
        {
            return Grid().Units.FirstOrDefault(x => ((Component) x).name == name);
        }

        // A stack's health as one number: units, then the top unit's health.
        private static int Health(IUnit unit)
        {
            return unit.UnitStackCount * 1000 + unit.CurrentHealth;
        }

        // Runs the battle until the named unit of the human side waits for its orders.
        private static void UntilTurnOf(Session game, string unit)
        {
            for (var i = 0; i < 200 && !(Grid().CurrentPlayingUnit?.Name == unit && Grid().CurrentPlayingUnit.PlayerNumber == 0
                && Grid().State is CellGridStateUnitSelected); i++)
                game.Host.Wait(0.5f);
            Assert.Equal(unit, Grid().CurrentPlayingUnit?.Name);
        }

        // A player past the first battles (the simple AI) in the first arena, where auto-fight shows.
        private static void Veteran(Session game)
        {
            var progress = game.Host.Scene.GameContext.BattleProgress.Progress;
            progress.BattlesFought = 3;
            progress.BattlesWon = 1;
            progress.ArenaProgres.ArenaRank = 1;
        }

        [Fact]
        public void BattleWithAWoundedArmyGoesThroughThePreFightPopupIntoTheBattle()
        {
            using (var game = new Session(Fresh))
            {
                var stack = Player(game).PlayerArmy.Army.First(x => x.UnitTemplate.name == "Swordsman");
                stack.Count = stack.MaxCount - 3;
                Player(game).ResumeHealing();
                Click(game, "BattleButton");
                var screen = game.Screen;
                Assert.Contains("Fight anyway", screen);
                Assert.Contains("free", screen);
                Click(game, "HealButton");
                Assert.Equal(stack.MaxCount, stack.Count);
                Assert.Contains("[FightButton]", game.Screen);
                Click(game, "FightButton", 5);
                screen = game.Screen;
                Assert.Contains("[DefendButton]", screen);
                Assert.Contains("[Swordsman player  0]", screen);
                Assert.Contains("player  1]", screen);
                Assert.Equal(0, game.Exceptions);
            }
        }
    
        [Fact]
        public void ThePreFightPopupHealsForGoldOrByAnAdOrLetsTheWoundedArmyFight()
        {
            using (var game = new Session(Fresh))
            {
                game.Host.Scene.GameContext.GameStateHandler.GameState.FreeRefils = 0;
                var stack = Player(game).PlayerArmy.Army.First(x => x.UnitTemplate.name == "Swordsman");
                var gold = Resources.Load<Nordedor.Framework.Currencies.ScriptableObjects.GameCurrency>("Currencies/Gold");

                stack.Count = stack.MaxCount - 3;
                Player(game).ResumeHealing();
                Click(game, "BattleButton");
                Assert.DoesNotContain("free", game.Screen);
                var before = gold.Value;
                Click(game, "HealButton");
                Assert.Equal(stack.MaxCount, stack.Count);
                Assert.True(gold.Value < before);
                game.Do("back");
                game.Host.Wait(1);

                stack.Count = stack.MaxCount - 3;
                Player(game).ResumeHealing();
                Click(game, "BattleButton");
                before = gold.Value;
                Click(game, "VideoHealButton", 2);
                Assert.Equal(stack.MaxCount, stack.Count);
                Assert.Equal(before, gold.Value);
                game.Do("back");
                game.Host.Wait(1);

                stack.Count = stack.MaxCount - 3;
                Player(game).ResumeHealing();
                Click(game, "BattleButton");
                Click(game, "FightAnywayButton", 5);
                Assert.Contains("[DefendButton]", game.Screen);
                Assert.Equal(stack.MaxCount - 3, stack.Count);

                // A day after the last free heals, the next start gives them back.
                var state = game.Host.Scene.GameContext.GameStateHandler.GameState;
                state.LastRefill = new SerializableDateTime(state.LastRefill.DateTime.AddDays(-1));
                game.Restart();
                stack = Player(game).PlayerArmy.Army.First(x => x.UnitTemplate.name == "Swordsman");
                stack.Count = stack.MaxCount - 3;
                Player(game).ResumeHealing();
                Click(game, "BattleButton");
                Assert.Contains("free", game.Screen);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void TheHumanMovesAttacksWaitsDefendsCastsChangesSpeedTurnsOnAutoAndLeaves()
        {
            using (var game = new Session(Fresh))
            {
                Veteran(game);
                var spells = Player(game).SpellCardService;
                spells.AddHeroesCard(spells.GetHeroesCard(Resources.Load<HeroSpell>("Data/Spells/Fireball").Card), 1);
                spells.AddHeroesCard(spells.GetHeroesCard(Resources.Load<HeroSpell>("Data/Spells/Heal").Card), 1);
                Click(game, "Cards");
                Click(game, "Spells");
                Click(game, "Fireball");
                Click(game, "Use");
                Click(game, "Heal");
                Click(game, "Use");
                Click(game, "Battle");
                Click(game, "BattleButton", 4);
                Assert.Contains("[AutoFightToggle] (off)", game.Screen);

                Click(game, "SpeedButton");
                Assert.Contains("2x", game.Screen);
                Assert.Equal(2, Time.timeScale);

                // The griffin opens with a fireball on the enemy swordsmen (one spell a turn) and waits.
                UntilTurnOf(game, "Griffin");
                var swordsmen = Unit("Swordsman player  1");
                var health = Health(swordsmen);
                Click(game, "SpellBookButton");
                Click(game, "Fireball");
                Click(game, "Swordsman player  1", 3);
                Assert.Contains("Mana: 6/12", game.Screen);
                Assert.True(Health(swordsmen) < health);
                Assert.Contains("[SpellBookButton] (locked)", game.Screen);
                Click(game, "WaitButton");
                Assert.Equal("Swordsman", Grid().CurrentPlayingUnit.Name);

                // The swordsmen defend.
                UntilTurnOf(game, "Swordsman");
                Click(game, "DefendButton", 3);

                // The griffin's turn comes back after the others: it moves, then defends.
                UntilTurnOf(game, "Griffin");
                Click(game, "Cell 3,2", 3);
                Assert.Equal("Cell 3,2", Unit("Griffin player  0").FrontCell.name);
                Click(game, "DefendButton", 3);

                // Next turn a heal on the griffin fills it no further than its health; it then flies to an enemy and
                // attacks it in melee.
                UntilTurnOf(game, "Griffin");
                Assert.Equal(2, Grid().CurrentTurn);
                var griffin = Unit("Griffin player  0");
                Click(game, "SpellBookButton");
                Click(game, "Heal");
                Click(game, "Griffin player  0", 3);
                Assert.Equal(griffin.MaxHealth, griffin.CurrentHealth);
                var target = Grid().Units.First(x => x.PlayerNumber == 1);
                health = Health(target);
                Click(game, ((Component) target).name);
                Click(game, ((Component) target).name, 4);
                Assert.True(!target.Alive || Health(target) < health);
                Assert.True(Unit("Griffin player  0").FrontCell.GetDistance(target.FrontCell) <= 1 || !target.Alive);

                // Auto-fight gives the human side to the AI; leaving asks first, then shows the partial result.
                Click(game, "AutoFightToggle");
                Assert.Contains("[AutoFightToggle] (on)", game.Screen);
                Assert.IsNotType<HeroesHumanPlayer>(Grid().GetPlayer(0).Player);
                Click(game, "LeaveButton");
                Assert.Contains("When you leave your dead units will be lost.", game.Screen);
                Click(game, "Yes", 2);
                Assert.Contains("[CloseButton]", game.Screen);
                Assert.Empty(Grid().Units);
                Assert.Equal(1, Time.timeScale);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void TheResultShowsTheWinLossesAndRewardsAndContinueGrantsThem()
        {
            using (var game = new Session(Fresh))
            {
                Veteran(game);
                var player = Player(game);
                var hero = (CardsPlayerHero) player.PlayerHero;
                var army = player.GetHeroCardArmy().Select(x => x.Stack).ToList();
                var before = army.Sum(x => x.Count);
                Click(game, "BattleButton", 4);
                // A stronger opponent than the generated one, so that the hero's army loses units.
                Grid().Units.Where(x => x.PlayerNumber == 1).ToList().ForEach(x => ((HeroesCardUnit) x).UnitStack.Count = 20);
                GameResult result = null;
                Grid().GameEnded += (sender, ended) => result = ended;
                Click(game, "AutoFightToggle");
                for (var i = 0; i < 120 && !game.Screen.Contains("[CloseButton]"); i++)
                    game.Host.Wait(1);

                var win = result.Result.First(x => x.Player.PlayerNumber == 0).Win;
                var screen = game.Screen;
                Assert.Contains(win ? "HeaderWin: Victory!" : "HeaderLose: Defeat", screen);
                var lost = before - army.Sum(x => x.Count);
                Assert.True(lost > 0);
                Assert.Contains("Title: Losses", screen);
                // The rewards by the battle's reward rules (score and hero experience; none of a kind that is 0 or
                // lost), each shown.
                var rewards = Object.FindObjectsOfType<RewardScript>().ToDictionary(x => x.Reward.Type.name, x => x.Reward.Value);
                Assert.All(rewards.Keys, x => Assert.Contains("Description: " + x, screen));
                Assert.True(!win || rewards.ContainsKey("Score"));
                var experience = hero.Experience;

                Click(game, "CloseButton", 3);
                Assert.Contains("[BattleButton]", game.Screen);
                Assert.Equal(System.Math.Max(0, rewards.GetValueOrDefault("Score")), player.Score);
                Assert.Equal(experience + rewards.GetValueOrDefault("HeroExperience"), hero.Experience);
                Assert.Equal(before - lost, army.Sum(x => x.Count));
                Assert.Equal(4, game.Host.Scene.GameContext.BattleProgress.Progress.BattlesFought);
                Assert.Equal(0, game.Exceptions);
            }
        }

        // Starts an arena battle from the menu, through the pre-fight popup's heal when the army is wounded.
        private static void StartArenaBattle(Session game)
        {
            Click(game, "BattleButton");
            if (game.Screen.Contains("[HealButton]"))
            {
                Click(game, "HealButton");
                Click(game, "FightButton");
            }
            game.Host.Wait(4);
        }

        // Waits for the human side's next turn, true, or the battle's result, false; fails when no unit's turn starts.
        private static bool NextHumanTurn(Session game)
        {
            var unit = Grid().CurrentPlayingUnit;
            for (var waited = 0f; waited < 30; waited += 0.5f)
            {
                if (game.Screen.Contains("[CloseButton]"))
                {
                    // The result popup takes taps once it has faded in.
                    game.Host.Wait(1);
                    return false;
                }
                if (Grid().CurrentPlayingUnit != unit)
                {
                    unit = Grid().CurrentPlayingUnit;
                    waited = 0;
                }
                if (Grid().State is CellGridStateUnitSelected && unit?.PlayerNumber == 0 && game.Screen.Contains("[DefendButton]\n"))
                {
                    // The player looks at the board first.
                    game.Host.Wait(1);
                    return true;
                }
                game.Host.Wait(0.5f);
            }
            Assert.Fail("no unit's turn started after " + unit?.Name + "'s\n" + game.Screen);
            return false;
        }

        // The human's turn: a quick double click on an enemy it can attack, else Wait (the first time) or Defend; then the
        // next unit's turn must start.
        private static void PlayHumanTurn(Session game, bool wait)
        {
            var unit = Grid().CurrentPlayingUnit;
            var reachable = unit.GetAvailableDestinations(Grid().Cells).ToList();
            var target = Grid().Units.FirstOrDefault(x => x.PlayerNumber == 1 && (unit.CanAttackTarget(x) || unit.IsUnitReachableForAttack(x, unit.FrontCell, reachable)));
            if (target != null)
                Assert.True(game.Do("click " + ((Component) target).name) + game.Do("click " + ((Component) target).name) == "", game.Screen);
            else
                Click(game, wait && unit.CanPass ? "WaitButton" : "DefendButton", 0);
            for (var i = 0; i < 20 && Grid().CurrentPlayingUnit == unit && Grid().State is CellGridStateUnitSelected; i++)
                game.Host.Wait(0.5f);
            Assert.True(Grid().CurrentPlayingUnit != unit || !(Grid().State is CellGridStateUnitSelected), unit.Name + "'s turn doesn't go on\n" + game.Screen);
        }

        [Fact]
        public void BattlesInARowEachStartEveryTurnWhetherWonLostLeftOrOnAuto()
        {
            using (var game = new Session(Fresh))
            {
                Veteran(game);
                var progress = game.Host.Scene.GameContext.BattleProgress.Progress;

                // A win by hand, against a weak opponent, with waits, defends and quick double clicks.
                StartArenaBattle(game);
                Grid().Units.Where(x => x.PlayerNumber == 1).ToList().ForEach(x => ((HeroesCardUnit) x).UnitStack.Count = 1);
                var won = progress.BattlesWon;
                for (var wait = true; NextHumanTurn(game); wait = false)
                    PlayHumanTurn(game, wait);
                Assert.Contains("HeaderWin: Victory!", game.Screen);
                Click(game, "CloseButton", 3);
                Assert.Equal(won + 1, progress.BattlesWon);

                // A loss against a strong opponent: turns by hand after its attacks until one stack is left, then auto-fight
                // plays on to the result.
                StartArenaBattle(game);
                Grid().Units.Where(x => x.PlayerNumber == 1).ToList().ForEach(x => ((HeroesCardUnit) x).UnitStack.Count = 300);
                while (NextHumanTurn(game) && Grid().Units.Count(x => x.PlayerNumber == 0) > 1)
                    PlayHumanTurn(game, false);
                Click(game, "AutoFightToggle");
                for (var i = 0; i < 120 && !game.Screen.Contains("[CloseButton]"); i++)
                    game.Host.Wait(1);
                Assert.Contains("HeaderLose: Defeat", game.Screen);
                game.Host.Wait(1);
                Click(game, "CloseButton", 3);

                // The next battle starts with auto-fight off and the human's turns; a unit defends and the battle is left at
                // once, before the next (human) unit's turn. The confirmation, tapped before it faded in, stays up: No closes it.
                StartArenaBattle(game);
                Assert.Contains("[AutoFightToggle] (off)", game.Screen);
                while (NextHumanTurn(game) && Grid().CurrentTurnQeueu.FirstOrDefault()?.PlayerNumber != 0)
                    PlayHumanTurn(game, true);
                Click(game, "DefendButton", 0);
                Click(game, "LeaveButton", 0);
                Click(game, "Yes", 2);
                Click(game, "CloseButton", 2);
                game.Do("click No");
                game.Host.Wait(1);

                // And one more, by hand to the result.
                StartArenaBattle(game);
                while (NextHumanTurn(game))
                    PlayHumanTurn(game, false);
                Assert.Contains("[CloseButton]", game.Screen);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void AnArchersShotEndsItsTurnOnceAndTheTurnOrderGoesOn()
        {
            using (var game = new Session(Fresh))
            {
                Veteran(game);
                var cards = Player(game).CardService;
                cards.AddHeroesCard(cards.GetHeroesCard(Resources.Load<UnitTemplateCard>("Data/Units/Archer").Card), 1);
                Click(game, "Cards");
                Click(game, "Archer");
                Click(game, "Use");
                Click(game, "Battle");
                StartArenaBattle(game);

                // On each of its turns the archers shoot an enemy (not the next to play) from afar; their turn ends once,
                // and the unit after them in the turn order plays next, for its own side.
                var played = new List<IUnit>();
                Grid().UnitChanged += (sender, grid) => played.Add(grid.CurrentPlayingUnit);
                for (var turn = 0; turn < 2; turn++)
                {
                    while (NextHumanTurn(game) && Grid().CurrentPlayingUnit.Name != "Archer")
                        Click(game, "DefendButton", 0);
                    var archer = Grid().CurrentPlayingUnit;
                    var next = Grid().CurrentTurnQeueu.First();
                    var target = Grid().Units.Where(x => x.PlayerNumber == 1).OrderBy(x => x == next).First();
                    var health = Health(target);
                    var finished = 0;
                    archer.UnitFinished += (sender, args) => finished++;
                    played.Clear();
                    Click(game, ((Component) target).name, 0);
                    Click(game, ((Component) target).name, 0);
                    for (var i = 0; i < 40 && played.Count == 0; i++)
                        game.Host.Wait(0.25f);
                    game.Host.Wait(3);
                    Assert.True(!target.Alive || Health(target) < health);
                    Assert.Equal(1, finished);
                    Assert.Equal(next, played.First());
                    Assert.True(next.PlayerNumber == 1 || Grid().State is CellGridStateUnitSelected && Grid().CurrentPlayingUnit == next);
                }
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void HexDistancesNeighboursAndReachableCellsFollowTheGrid()
        {
            using (var game = new Session(Fresh))
            {
                Veteran(game);
                Click(game, "BattleButton", 4);
                for (var i = 0; i < 200 && !(Grid().State is CellGridStateUnitSelected && Grid().CurrentPlayingUnit.PlayerNumber == 0); i++)
                    game.Host.Wait(0.5f);
                var cells = Grid().Cells;
                Cell At(int x, int y) => cells.Single(c => c.OffsetCoord == new Vector2(x, y));
                Assert.Equal(0, At(4, 2).GetDistance(At(4, 2)));
                Assert.Equal(8, At(0, 0).GetDistance(At(8, 0)));
                Assert.Equal(At(0, 0).GetDistance(At(8, 4)), At(8, 4).GetDistance(At(0, 0)));
                var around = At(4, 2).GetNeighbours(cells);
                Assert.Equal(6, around.Count);
                Assert.All(around, c => Assert.Equal(1, c.GetDistance(At(4, 2))));
                Assert.Equal(2, At(0, 0).GetNeighbours(cells).Count);

                var unit = Grid().CurrentPlayingUnit;
                var reachable = unit.GetAvailableDestinations(cells);
                Assert.NotEmpty(reachable);
                Assert.All(reachable, c =>
                {
                    Assert.False(c.IsTaken);
                    Assert.InRange(c.GetDistance(unit.FrontCell), 1, unit.MovementPoints);
                });
                Assert.Contains(reachable, c => c.GetDistance(unit.FrontCell) == unit.MovementPoints);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void TurnOrderFollowsInitiativeAndDamageFollowsAttackAndDefence()
        {
            using (var game = new Session(Fresh))
            {
                Veteran(game);
                Click(game, "BattleButton", 4);
                var grid = Grid();

                // Higher initiative first; on a tie the sides alternate from the turn's starting player.
                foreach (var starting in new[] { 0, 1 })
                {
                    var order = grid.GetTurnOrder(starting);
                    Assert.Equal(grid.Units.Count, order.Count);
                    for (var i = 1; i < order.Count; i++)
                        Assert.True(order[i - 1].Initiative >= order[i].Initiative);
                    var tie = order.Where(x => x.Name == "Swordsman").ToList();
                    Assert.NotEqual(tie[0].PlayerNumber, tie[1].PlayerNumber);
                }
                // The alternation goes on from group to group: after the griffin (player 0), the enemy's swordsmen
                // come first.
                Assert.Equal(new[] { "Griffin0", "Swordsman1", "Swordsman0", "Skeleton1" },
                    grid.GetTurnOrder(0).Select(x => x.Name + x.PlayerNumber).ToArray());

                // A hit of the whole stack lies between the lowest and the highest roll; more attack against the
                // same defence hits harder, and the killed units follow from the damage and the target's health.
                var swordsmen = Unit("Swordsman player  0");
                var skeletons = Unit("Skeleton player  1");
                ((HeroesCardUnit) skeletons).UnitStack.Count = 100;
                var player = grid.GetPlayer(0);
                var preview = BattleCalculations.CalculateAttackPreview(swordsmen, skeletons, player, 1);
                for (var i = 0; i < 20; i++)
                {
                    var hit = BattleCalculations.CalculateAttack(swordsmen, skeletons, player, 1, true);
                    Assert.InRange(hit.FullDamage, preview.Minimum.FullDamage, preview.Maximum.FullDamage);
                }
                swordsmen.UnitStats.Attack += 10;
                Assert.True(BattleCalculations.CalculateAttackPreview(swordsmen, skeletons, player, 1).Minimum.FullDamage > preview.Minimum.FullDamage);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void MeleeHitsAreRetaliatedAndTheBattleEndsWhenOneSideHasNoUnits()
        {
            // The test's own data: swordsmen that strike back (the catalogue's units only defend).
            using (var game = new Session(() =>
            {
                Fresh();
                var retaliation = ScriptableObject.CreateInstance<_Scripts.Units.UnitAttackTypes.RetaliationDefense>();
                retaliation.HitEffect = Resources.Load<BasicDefense>("Data/UnitTypes/BasicDefense").HitEffect;
                Resources.Load<UnitTemplateCard>("Data/Units/Swordsman").Defenses[0].DefenseType = retaliation;
            }))
            {
                Veteran(game);
                Click(game, "BattleButton", 4);
                var grid = Grid();
                grid.Units.Where(x => x.PlayerNumber == 1).ToList().ForEach(x => ((HeroesCardUnit) x).UnitStack.Count = 12);
                var hits = new List<AttackEventArgs>();
                var died = new List<IUnit>();
                GameResult ended = null;
                grid.UnitAttcaked += (sender, e) => hits.Add(e);
                grid.UnitDied += (sender, unit) => died.Add(unit);
                grid.GameEnded += (sender, result) => ended = result;
                var units = grid.Units.ToList();
                Click(game, "AutoFightToggle");
                for (var i = 0; i < 480 && ended == null && !(grid.State is CellGridStateGameOver); i++)
                    game.Host.Wait(0.25f);
                // The battle stays over: the last unit's finished turn starts no next turn.
                game.Host.Wait(0.1f);
                Assert.IsType<CellGridStateGameOver>(grid.State);
                for (var i = 0; i < 120 && ended == null; i++)
                    game.Host.Wait(1);

                Assert.NotNull(ended);
                // Each counter answers the hit just before it: the hit's defender strikes its attacker back.
                var counters = hits.Where(x => x.Damage.IsCounter).ToList();
                Assert.NotEmpty(counters);
                foreach (var counter in counters)
                {
                    var hit = hits[hits.IndexOf(counter) - 1];
                    Assert.False(hit.Damage.IsCounter);
                    Assert.Same(hit.Defender, counter.Attacker);
                    Assert.Same(hit.Attacker, counter.Defender);
                }
                // The losing side has no unit left, and each dead stack was reported once.
                var winner = ended.Result.Single(x => x.Win).Player.PlayerNumber;
                Assert.All(units.Where(x => x.PlayerNumber != winner), x => Assert.Contains(x, died));
                Assert.Equal(died.Count, died.Distinct().Count());
                Assert.All(died, x => Assert.False(x.Alive));
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void VersusWithNoUnitsEndsAtOnceWithoutAWinner()
        {
            using (var game = new Session(Fresh))
            {
                Click(game, "Versus");
                Click(game, "StartButton", 3);
                Assert.Contains("HeaderLose: Defeat", game.Screen);
                Assert.DoesNotContain("HeaderWin", game.Screen);
                Click(game, "CloseButton");
                Assert.Contains("[StartButton]", game.Screen);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void VersusBuildsTwoArmiesFromTemplatesAndTwoAIsPlayItToTheResult()
        {
            using (var game = new Session(Fresh))
            {
                Click(game, "Versus");
                var sides = Object.FindObjectsOfType<PlayerUnitsSetupPanel>().OrderBy(x => x.name).ToArray();
                // Side one is set to AI (side two is by default), then both sides' heroes change.
                Click(game, "Player1AI");
                Assert.Contains("[Player1AI] (on)", game.Screen);
                Assert.Equal("", game.Do("type Hero Necromancer"));
                Assert.Equal("", game.Do("type Hero#2 Necromancer"));
                Assert.True(Pointer.Drag(game.Host.Find("Swordsman"), sides[0].gameObject));
                Assert.True(Pointer.Drag(game.Host.Find("Archer"), sides[0].gameObject));
                Assert.True(Pointer.Drag(game.Host.Find("Skeleton"), sides[1].gameObject));
                game.Host.Wait(1);
                Assert.Equal("", game.Do("type PlayerOne/Stacks/UnitStackSlot(Clone)/Count 10"));
                Assert.Equal("", game.Do("type PlayerTwo/Stacks/UnitStackSlot(Clone)/Count 60"));
                Assert.Equal(new[] { 10, 1 }, sides[0].HeroesPlayer.Units.Select(x => x.Count).ToArray());
                Assert.Equal("Skeleton", sides[1].HeroesPlayer.Units.Single().UnitTemplate.name);
                // Each stack's field shows its count.
                Assert.Contains("[Count]\n  Text: 10\n", game.Screen);
                Assert.Contains("[Count]\n  Text: 1\n", game.Screen);

                // Two AIs play it out with the chosen heroes and the template units; the result comes without rewards.
                Click(game, "StartButton", 3);
                Assert.All(new[] { 0, 1 }, x => Assert.IsType<HeroesSimpleAiPlayer>(Grid().GetPlayer(x).Player));
                Assert.All(new[] { 0, 1 }, x => Assert.Equal("Necromancer", Grid().GetPlayer(x).PlayerHero.Hero.name));
                Assert.All(Grid().Units, x => Assert.IsType<HeroesUnit>(x));
                Assert.Contains("[Skeleton player  1]", game.Screen);
                for (var i = 0; i < 120 && !game.Screen.Contains("[CloseButton]"); i++)
                    game.Host.Wait(1);
                Assert.Contains("HeaderLose: Defeat", game.Screen);
                Assert.DoesNotContain("Description: Score", game.Screen);
                Click(game, "CloseButton");
                Assert.Contains("[StartButton]", game.Screen);
                Assert.Equal(0, game.Exceptions);
            }
        }
    }
}

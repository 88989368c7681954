/*
 * Runs a turn-based grid battle as a Unity component. It collects cells from the children of
 * CellParent, has generators place obstacles and units, then orders each turn's units by
 * initiative and hands them one at a time to their owning player. SetupPlayers needs Start's
 * Initialize to have run first, because obstacleGenerator is only fetched there; StartGame then
 * begins turn one. Control passes from NextTurn through a coroutine that pops the queue, and each
 * finish, skip or pass calls NextUnit again until the queue is empty and EndTurn starts the next
 * turn. Unit events record casualties in a shared GameResult, and once at most one side has units
 * left, GameFinished marks the winner and raises GameEnded after EndDelay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _Scripts.Cards.Spells;
using _Scripts.Game;
using _Scripts.Game.Progress;
using _Scripts.Game.Units;
using _Scripts.Heroes.HeroEffects;
using _Scripts.Players;
using _Scripts.Units;
using DG.Tweening;
using External_Assets.TBS_Framework.Scripts.Core;
using Nordedor.Framework.Core;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.ObjectPooling;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace External_Assets.TBS_Framework.Scripts.Core
{
    public class GridCombatStateMachine :MonoBehaviour, ICombatStateMachine, ICellHolder, IUnitHolder, ICurrentState<CellGridState>
    {
        public GridEffects Effects;

        public float StartDelay = 1f;

        public float EndDelay = 1f;
        public bool DebugMode;

        /// <summary>
        /// When false, cell and unit clicks are dropped and Skip does nothing; UnitFinished clears
        /// it while the acting unit's after-play step runs.
        /// </summary>
        bool clickable = true;

        private List<IPlayerSetup> _players;
        private List<Cell> _cells;
        public List<IUnit> Units => _units;

        public MonoBehaviour GridRoot => this;

        /// <summary>
        /// Matches CurrentPlayerNumber, which NextUnitCourutine sets from the unit that is about to
        /// play.
        /// </summary>
        public IHeroesPlayer CurrentPlayer => players.Find(p => p.PlayerNumber.Equals(CurrentPlayerNumber));

        public List<IPlayer> Players => players.Select(x => x.Player).ToList();

        public List<Cell> Cells   
        {   
            get { return _cells; }
            private set { _cells = value; }
        }
        public int CurrentPlayerNumber { get; private set; }
        public int CurrentTurn { get; private set; }

        public Transform CellParent;

        /// <summary>
        /// Units still to act this turn, in play order: NextUnitCourutine takes from the head, Pass
        /// puts the acting unit back in, and deaths remove entries.
        /// </summary>
        public List<IUnit> CurrentTurnQeueu;

        List<IUnit> _units;

        /// <summary>
        /// Projects a new list on every read, so each Find or First here walks a fresh copy.
        /// </summary>
        List<IHeroesPlayer> players => _players.Select(x => x.Player).ToList();

        public IUnit CurrentPlayingUnit { get; set; }
        public List<ObstaclePrefab> Obstacles;
        public int NumberOfObstacles;
        public CellGridState State { get; private set; }

        IUnitGenerator unitGenerator;
        IObstacleGenerator obstacleGenerator;
        
        
        /// <summary>
        /// Units that finished their play alive this turn. It is added to queue positions to give a
        /// passed unit's place in the whole turn, and NextTurn resets it.
        /// </summary>
        private int unitsPlayed;



        /// <summary>
        /// Exits the old state before entering the new one; a null old state (first call, or after
        /// Clear) is skipped.
        /// </summary>
        public void TransitionState(CellGridState state)
        {
            State?.OnStateExit();

            State = state;

            State.OnStateEnter();
        }


        public void SetClickable(bool registerClicks)
        {
            clickable = registerClicks;
        }

        /// <summary>
        /// Cells are set up before obstacles and units are placed on them, and Result is built last
        /// so starting stack counts come from the spawned units.
        /// </summary>
        public void SetupPlayers(List<IPlayerSetup> players, ArenaObject arena)
        {
            this._players = players;
            this.arena = arena;
            SetupCells();
            GenerateObstacles(arena);
            GenerateUnits(players);
            
            Result = NewResult();
            _players.ForEach(x => x.Player.OnSpellCast += HeroSpellCast);
        }

        /// <summary>
        /// Listeners get LevelLoading before the generators are fetched and the cells are
        /// collected, and LevelLoadingDone after.
        /// </summary>
        private void Start()
        {  
            LevelLoading?.Invoke(this,new EventArgs());
            Initialize();
            LevelLoadingDone?.Invoke(this,new EventArgs());
        }


        public event EventHandler LevelLoading;
        public event EventHandler LevelLoadingDone;

        public event EventHandler<ICombatStateMachine> GameStarted;
        public event EventHandler<GameResult> GameEnded;
        public event EventHandler<GameResult> GameCancelled;
        public event EventHandler<ICombatStateMachine> TurnEnded;
        public event EventHandler<ICombatStateMachine> TurnSarted;
        public event EventHandler<ICombatStateMachine> UnitChanged;

        public event EventHandler<IUnit> UnitDied;
        public event EventHandler<AttackEventArgs> UnitAttcaked;
        public event EventHandler<UnitPassedParams> UnitPassed;
        public event EventHandler<UnitCreatedEventArgs> UnitAdded;
        public event EventHandler CellClicked;
        public event EventHandler UnitClicked;
        public event EventHandler<HeroSpellCastArgs> SpellCast;


        /// <summary>
        /// Keeps the cells and arena, frees every cell, regenerates obstacles and units, and
        /// rebuilds Result before starting again.
        /// </summary>
        public void Restart()
        {
            //Reset cells
            Cells.ForEach(x => x.IsTaken = false);

            //Remove obstacles
            ClearOldObstacles();
            GenerateObstacles(arena);

            //Remove units
            ClearOldUnits();
            GenerateUnits(_players);

            Result = NewResult();
            StartGame();

        }

        /// <summary>
        /// Makes one PlayerResult per setup, listing each of that player's units with its template
        /// and starting stack count; for example, players with 3 and 4 units give entries with 3
        /// and 4 UnitCombat items. Casualties and the win flag are filled in later.
        /// </summary>
        private GameResult NewResult()
        {
            return new GameResult()
            {
                Result = _players.Select(x => new PlayerResult()
                {
                    Player = x.Player, 
                    PlayerArmyScore = x.PlayerArmyScore,
                    UnitState = Units.Where(u => u.PlayerNumber == x.Player.PlayerNumber).Select(s =>
                        new UnitCombat()
                        {
                            UnitTemplate = s.Template,
                            StartingCount = s.UnitStackCount
                        }).ToList()
                }).ToList()
            };
        }

        private void ClearOldObstacles()
        {
            if (Obstacles != null && Obstacles.Count != 0)
            {
                Obstacles.ForEach(x => x.gameObject.DestroySave());
                Obstacles.Clear();
            }
        }

        private void ClearOldUnits()
        {
            if (_units != null && _units.Count!=0)
            {
                _units.ForEach(DestroyUnit);
                _units.Clear();
            }
        }

        /// <summary>
        /// Unhooks all four handlers before the generator destroys the unit, so its later events no
        /// longer reach this machine.
        /// </summary>
        void DestroyUnit(IUnit unit)
        {
            unit.UnitClicked -= OnUnitClicked;
            unit.UnitDestroyed -= OnUnitDestroyed;
            unit.UnitAttacked -= OnUnitAttacked;
            unit.UnitFinished -= OnUnitFinihed;
            unitGenerator.DestroyUnit(unit);
        }

        /// <summary>
        /// Empties the list after unhooking so that SetupCells rebuilds it from CellParent on its
        /// next call.
        /// </summary>
        void ClearCells()
        {
            if (_cells.Count != 0)
            {
                foreach (Cell cell in _cells)
                {
                    cell.UnMark();
                    cell.IsTaken = false;
                    cell.CellClicked -= OnCellClicked;
                }
                _cells.Clear();   
            }
        }

        private void Initialize()
        {
            unitGenerator = GetComponent<IUnitGenerator>();
            obstacleGenerator = GetComponent<IObstacleGenerator>();
            SetupCells();
            obstacleGenerator.Init(this);

        }

        /// <summary>
        /// Each spawned unit is hooked through AddUnit. The selector takes a HeroesUnitGenerator
        /// when every setup is a HeroesPlayerSetup (also true for an empty list), otherwise the
        /// first other generator, and keeps the current one if nothing matches.
        /// </summary>
        private void GenerateUnits(List<IPlayerSetup> players)
        {
            // A versus battle's setups are of unit templates: the legacy generator beside the card one places them.
            unitGenerator = GetComponents<IUnitGenerator>().FirstOrDefault(x => x is HeroesUnitGenerator == players.All(p => p is HeroesPlayerSetup)) ?? unitGenerator;
            if (unitGenerator != null)
            {
                _units = unitGenerator.SpawnPlayerUnits(Cells, players);

                foreach (IUnit unit in _units)
                {
                    AddUnit(unit);
                }

            }
            else
            {
                Debug.LogError("No IUnitGenerator script attached to cell grid");
            }
        }

        private void GenerateObstacles(ArenaObject areana)
        {
            Obstacles = obstacleGenerator.SpawnObstacles(this, areana, NumberOfObstacles);
            
        }

        /// <summary>
        /// Returns early once cells exist, so the calls from Initialize and SetupPlayers build the
        /// list only once. Children without a Cell are logged and left out.
        /// </summary>
        private void SetupCells()
        {
            if (_cells != null && _cells.Any())
            {
                return;
            }

            _cells = new List<Cell>();

            for (int i = 0; i < CellParent.childCount; i++)
            {
                Cell obj = CellParent.GetChild(i).gameObject.GetComponent<Cell>();
                if (obj != null)
                {
                    Cells.Add(obj);
                }
                else
                {
                    Debug.LogError("Invalid object in cells paretn game object");
                }
            }

            // Runs as a second pass because each cell's neighbours are looked up in the complete
            // list. In DebugMode every cell is cast to SquashedHexagon.
            foreach (Cell c in Cells)
            {
                c.CellClicked += OnCellClicked;
                c.GetComponent<Cell>().GetNeighbours(Cells);

                if (DebugMode)
                {
                    ((SquashedHexagon) c).Debug();
                }
            }
        }

        /// <summary>
        /// A click is dropped when the pointer is over any UI element, clicks are disabled, or the
        /// sender is null; State handles it before CellClicked is raised.
        /// </summary>
        private void OnCellClicked(object sender, EventArgs e)
        {
            if (IsPointerOverUIObject()|| !clickable || sender == null)
                return;

            State?.OnCellClicked(sender as Cell);
            CellClicked?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Unlike cell clicks, unit clicks are not checked against UI under the pointer.
        /// </summary>
        private void OnUnitClicked(object sender, EventArgs e)
        {
            if (!clickable || sender == null)
                return;

            State?.OnUnitClicked(sender as IUnit);
            
            UnitClicked?.Invoke(this, EventArgs.Empty);

        }

        public void OnSpellClicked(DynamicHeroSpell spell, IHeroesPlayer player)
        {
            State.OnSpellClicked(spell, player);     
        }

        /// <summary>
        /// Re-raises a player's spell cast with the sender cast to IHeroesPlayer.
        /// </summary>
        private void HeroSpellCast(object sender, DynamicHeroSpell e)
        {
            SpellCast?.Invoke(this,new HeroSpellCastArgs() {Hero = (IHeroesPlayer) sender, Spell = e});
        }

        /// <summary>
        /// The unit is taken out of _units first so that BattleFinished at the end no longer counts
        /// it. Only players with PersistLoses are told of the death. DestroyUnit runs after the
        /// acting unit's OnUnitFinished call, while the unit's handlers are still hooked.
        /// </summary>
        private void OnUnitDestroyed(object sender, UnitDiedEventArgs e)
        {
            IUnit deadUnit = sender as IUnit;
            
            //Notify Player
            var player = _players.First(x => x.Player.PlayerNumber == deadUnit.PlayerNumber);

            _units.Remove(deadUnit);

            // A unit missing from the queue, other than the acting one, has already had its turn,
            // so it leaves the played count.
            if (CurrentTurnQeueu.Contains(deadUnit))
            {
                CurrentTurnQeueu.Remove(deadUnit);
            }
            else if (deadUnit != CurrentPlayingUnit)
            {
                // For example, if three units finished alive and one of them dies, unitsPlayed
                // drops from 3 to 2, so Pass indices still line up with the remaining units.
                unitsPlayed--;
            }

            if (player.PersistLoses)
            {
                player.Player.OnUnitDied(this, deadUnit);
            }
            if (CurrentPlayingUnit == deadUnit)
            {
                CurrentPlayingUnit?.OnUnitFinished();
            }
            
            UnitDied?.Invoke(this, deadUnit);
            DestroyUnit(deadUnit);
            CheckBattleFinished();
        }

        /// <summary>
        /// UnitAttcaked is raised for every attack; only attacks that kill stacks add casualties,
        /// e.g. 5 stacks dead adds 5 of the defender's template to the defender's player.
        /// </summary>
        private void OnUnitAttacked(object sender, AttackEventArgs e)
        {
            UnitAttcaked?.Invoke(this, e);

            if (e.Damage.StackDead > 0)
            {
                ProceesPlayerLoss(((IUnit) e.Defender).Template, e.Damage.StackDead, e.Defender.PlayerNumber);
            }
        }

        private void ProceesPlayerLoss(IUnitTemplate unit,int loss,int defenderPlayerNumber)
        {
            Result.Result.First(x => x.Player.PlayerNumber == defenderPlayerNumber).AddCasualty(unit,loss);
        }
        
        


        /// <summary>
        /// alreadyFinished makes GameFinished run once even if several deaths end the battle.
        /// </summary>
        void CheckBattleFinished()
        {
            if (BattleFinished && !alreadyFinished)
            {
                GameFinished();
            }
        }
        /// <summary>
        /// Initialises the unit with this machine before hooking it. It does not add the unit to
        /// Units or to the turn queue.
        /// </summary>
        public void AddUnit(IUnit unit)
        {
            unit.Initialise(this);
            unit.UnitClicked += OnUnitClicked;
            unit.UnitDestroyed += OnUnitDestroyed;
            unit.UnitAttacked += OnUnitAttacked;
            unit.UnitFinished += OnUnitFinihed;
            UnitAdded?.Invoke(this,new UnitCreatedEventArgs(unit.Instance.transform));
        }

        /// <summary>
        /// CurrentTurn is reset to 0 so that NextTurn makes it 1, and the first turn starts with no
        /// StartDelay.
        /// </summary>
        public void StartGame()
        {
            
            clickable = true;
            CurrentTurn = 0;
            alreadyFinished = false;
            CellParent.gameObject.Activate(); //in case it wasnt activated


            _players.ForEach(x => x.Player.OnStartCombat(this));
            GameStarted?.Invoke(this,this);

            NextTurn(true);
        }

        /// <summary>
        /// Handle of the pending NextUnitCourutine: NextUnit stops any earlier one so only one
        /// advance is pending, GameFinished stops it, and it is cleared once a unit has been handed
        /// to its player.
        /// </summary>
        Coroutine currentCourutine;

        void NextUnit(float delay = 0f)
        {
            if (currentCourutine != null)
            {
                StopCoroutine(currentCourutine);
            }
            currentCourutine = StartCoroutine(NextUnitCourutine(delay));
        }


      

        /// <summary>
        /// An empty queue or a finished battle ends the turn at once. The head is checked again
        /// after the delay because deaths during the wait can empty the queue. The player's
        /// before-play coroutine must complete before Play is called.
        /// </summary>
        IEnumerator NextUnitCourutine(float delay = 0f)
        {
            if (CurrentTurnQeueu.Count == 0 || BattleFinished)
            {
                EndTurn();
                yield break;
            }
            
            yield return new WaitForSeconds(delay);
            
            CurrentPlayingUnit = GetNextPlaying();
            if (CurrentPlayingUnit == null)
            {
                EndTurn();  
                yield break;
            }

            CurrentPlayerNumber = CurrentPlayingUnit.PlayerNumber;
            var player = players.Find(p => p.PlayerNumber.Equals(CurrentPlayerNumber));
            
            //Before unit play
            yield return player.OnBeforeUnitPlay(this, CurrentPlayingUnit);
            player.Play(this);

            UnitChanged?.Invoke(this,this);
            currentCourutine = null;
        }

        /// <summary>
        /// On an empty queue this returns null, and removing null leaves the queue unchanged.
        /// </summary>
        private IUnit GetNextPlaying()
        {
            IUnit unit = CurrentTurnQeueu.FirstOrDefault();
            CurrentTurnQeueu.Remove(unit);
            return unit;
        }


        public  void OnUIClick()
        {
            State.OnHUDClicked();
        }

        private void OnUnitFinihed(object sender, EventArgs e)
        {
            StartCoroutine(UnitFinished(sender, false));
        }

        /// <summary>
        /// A sender that is not the acting unit only turns clicking back on. For the acting unit,
        /// the after-play hook runs only on a normal finish by a living unit, OnTurnEnd always
        /// runs, a unit that is still alive counts as played, and a skip waits out its effect
        /// before NextUnit.
        /// </summary>
        IEnumerator UnitFinished(object sender, bool skip, float waitTime = 0f)
        {
            if (BattleFinished)
            {
                yield break;
            }


            if (CurrentPlayingUnit == sender)
            {
                clickable = false;

                if (CurrentPlayingUnit != null)
                {
                    
                    var player = players.Find(p => p.PlayerNumber.Equals(CurrentPlayingUnit.PlayerNumber));

                    //Unit State after play
                    if (!skip && CurrentPlayingUnit.Alive)
                    {
                        yield return player.OnAfterUnitPlay(this, CurrentPlayingUnit);
                    }
                    
                    CurrentPlayingUnit.OnTurnEnd();
                    if (CurrentPlayingUnit.Alive)
                    {
                        unitsPlayed++;
                    }
                }

                if (skip)
                {
                    yield return new WaitForSeconds(waitTime);
                }

                clickable = true;
                NextUnit();
            }
            else
            {
                clickable = true;
            }

            yield return 0;
        }

        /// <summary>
        /// Dropped while clicks are disabled, for example while another finish is in progress. With
        /// useEffect, the user or automatic skip effect's WaitTime delays the next unit.
        /// </summary>
        public void Skip(bool useEffect =false, bool userSkiped =true)
        {
            if (clickable)
            {
                if (useEffect)
                {
                    float waitTime = userSkiped ? Effects.PlayUserSkipEffect(CurrentPlayingUnit) : Effects.PlaySkipEffect(CurrentPlayingUnit);
                    StartCoroutine(UnitFinished(CurrentPlayingUnit, true, waitTime));
                }
                else
                {
                    StartCoroutine(UnitFinished(CurrentPlayingUnit, true));
                }
            }
        }
        /// <summary>
        /// Returns at once when no other unit is waiting. The acting unit is not counted in
        /// unitsPlayed and goes back into the queue without the finish path running.
        /// </summary>
        public void Pass()
        {
            if(CurrentTurnQeueu.Count<1)
                return;

            var x = CurrentPlayingUnit;
            x.OnUnitPassed();
            float waitTime = Effects.PlayWaitEffect(x);

            // The unit goes in front of the first unit that has already passed, or at the end if
            // none has. Example: unitsPlayed 2 and queue [A, B, P] with P passed gives index 2,
            // queue [A, B, X, P] and reported Index 4.
            int index = CurrentTurnQeueu.FindIndex(x2 => x2.Passed);
            if (index ==-1)
            {
                CurrentTurnQeueu.Add(x);
                UnitPassed?.Invoke(this, new UnitPassedParams() {Unit = x, Index = unitsPlayed+ CurrentTurnQeueu.Count-1});
            }
            else
            {
                CurrentTurnQeueu.Insert(index,x);
                UnitPassed?.Invoke(this, new UnitPassedParams(){Unit = x, Index = unitsPlayed+CurrentTurnQeueu.IndexOf(x) });
            }
            
            NextUnit(waitTime);

        }

        /// <summary>
        /// Switches to the turn-changing state before checking the outcome; a finished battle goes
        /// to GameFinished at most once and no new turn starts.
        /// </summary>
        public void EndTurn()
        {
            //proslo to, state meni state na changed
            TransitionState(new CellGridStateTurnChanging(this));

            if (BattleFinished)
            {
                if (!alreadyFinished)
                {
                    GameFinished();
                }
                return;
            }
            TurnEnded?.Invoke(this,this);
            NextTurn();
        }

        /// <summary>
        /// (turn + 1) modulo the player count: with two players, turn 1 gives 0 and turn 2 gives 1,
        /// so sides alternate. The result is compared with PlayerNumber values.
        /// </summary>
        public int GetStartingPlayer(int turn)
        {
            return (turn+1) % players.Count;
        }


        /// <summary>
        /// The flag is set first so that later checks skip this method. Units are reset to the
        /// normal state, cells are unmarked and clicks are allowed. Any pending unit advance is
        /// stopped, and GameEnded is raised through a DOTween interval of EndDelay.
        /// </summary>
        private void GameFinished()
        {
            alreadyFinished = true;
            
            _units.ForEach(x => x.TransitionState(new UnitStateNormal(x)));
            _cells.ForEach(x => x.UnMark());
            CellParent.gameObject.Activate(); //in case it wasnt activated
            SetClickable(true);
            
            //WINNER (none when no units are left)
            var winner = _units.Select(u => u.PlayerNumber).Distinct().DefaultIfEmpty(-1).First();
            Result.Result.Where(x => x.Player.PlayerNumber == winner).ToList().ForEach(r => r.Win = true);

            TransitionState(new CellGridStateGameOver(this));       
            
            if (currentCourutine != null)
            {
                StopCoroutine(currentCourutine);
            }
            
            DOTween.Sequence().AppendInterval(EndDelay)
                .AppendCallback(() => { GameEnded?.Invoke(this, Result); });
        }

        /// <summary>
        /// True when the units left are of one side, or none are left.
        /// </summary>
        bool BattleFinished =>  _units.Select(u => u.PlayerNumber).Distinct().Count() <= 1;

        /// <summary>
        /// Set by GameFinished and cleared by StartGame.
        /// </summary>
        bool alreadyFinished;

        /// <summary>
        /// Resets the played count, advances the turn, notifies every player, builds the queue and
        /// starts each queued unit's turn before the first unit is played.
        /// </summary>
        void NextTurn(bool startingTurn = false) 
        {
            unitsPlayed = 0;
            CurrentTurn++;
            
            foreach (IHeroesPlayer h in players)
            {
                h.OnNewTurn(this);
            }

            CurrentTurnQeueu = GetTurnOrder(GetStartingPlayer(CurrentTurn));
            CurrentTurnQeueu.ForEach(x => x.OnTurnStart());
            TurnSarted?.Invoke(this,this);
            NextUnit(startingTurn ? 0 : StartDelay);
        }

        /// <summary>
        /// Higher initiative acts first. Within an initiative group, player numbers are cycled from
        /// startingPlayer, taking one unit per step and skipping players with none left. Example:
        /// start 1 and group [p0a, p0b, p1a] gives p1a, p0a, then nothing for player 1, then p0b.
        /// The rotation carries over into the next group.
        /// </summary>
        public List<IUnit> GetTurnOrder(int startingPlayer)
        {
            List<IUnit> turnOrder = new List<IUnit>();

            foreach (var group in _units.GroupBy(x => x.Initiative).OrderByDescending(g => g.Key))
            {
                List<IUnit> units = group.ToList();

                while (units.Any())
                {
                    IUnit unit = units.FirstOrDefault(x => x.PlayerNumber.Equals(startingPlayer));

                    if (unit != null)
                    {
                        turnOrder.Add(unit);
                        units.Remove(unit);
                    }

                    startingPlayer = (startingPlayer + 1)% players.Count;
                }

            }
            
            
            return turnOrder;

        }

        /// <summary>
        /// Gives the new player the slot's number and puts it in the entry that held that number;
        /// if that number is the one currently acting, the new player is asked to play at once.
        /// </summary>
        public void ReplacePlayer(IPlayer player, int playerNumber)
        {
            player.PlayerNumber = playerNumber;
            var oldPlayer = players.First(x => x.Player.PlayerNumber  == playerNumber);

            oldPlayer.Player = player;

            if (CurrentPlayerNumber == playerNumber)
            {
                oldPlayer.Player.Play(this);
            }

        }

        /// <summary>
        /// Returns null when no player has that number.
        /// </summary>
        public IHeroesPlayer GetPlayer(int playerNuamber)
        {
            return players.FirstOrDefault(x => x.PlayerNumber==playerNuamber);
        }

        /// <summary>
        /// Stops every coroutine and drops State without calling OnStateExit.
        /// </summary>
        public void Clear()
        {
            
            ClearOldUnits();
            ClearOldObstacles();
            ClearCells();
            //Reset combat phase
            StopAllCoroutines();
            State = null;
        }

        /// <summary>
        /// Listeners receive the result built so far, with the casualties recorded up to the
        /// cancel.
        /// </summary>
        public void Cancel()
        {
            Clear();
            GameCancelled?.Invoke(this,GetPartialResult());
        }

        public GameResult GetPartialResult()
        {
          
            return Result;
        }

        /// <summary>
        /// Raycasts through the current EventSystem at the mouse position; any hit at all counts as
        /// being over UI.
        /// </summary>
        private bool IsPointerOverUIObject()
        {
            PointerEventData eventPosition = new PointerEventData(EventSystem.current) {position = new Vector2(Input.mousePosition.x, Input.mousePosition.y)};
            List<RaycastResult> results = new List<RaycastResult>();
            
            EventSystem.current.RaycastAll(eventPosition, results);
            return results.Count > 0;
        }

        /// <summary>
        /// Built by NewResult and then updated with casualties and the winner.
        /// </summary>
        private GameResult Result;
        private ArenaObject arena;

        /// <summary>
        /// Pass is allowed only while the queue's head has not already passed, so once every
        /// remaining unit has waited, none can wait again.
        /// </summary>
        public bool Passable(IUnit unit)
        {
            return CurrentTurnQeueu.Count > 0 && !CurrentTurnQeueu[0].Passed;           
        }
    }
}

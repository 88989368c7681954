/*
 * Battle-side behaviour for a unit backed by a unit stack. It holds the stack, health, per-turn
 * points, buffs and occupied cells, and turns grid and turn callbacks into public events.
 * Attacking, moving and defending are handed to the Attack, Movement and Defense objects, each
 * given the combat state machine that Initialise stores. UnitStack must hold a stack before
 * Initialise, and Initialise must run before any combat call. Clear undoes buffs and resets the
 * animator so the component can be initialised again. Units wider than one cell cover a row of
 * cells trailing the chosen cell, and FrontCell picks its leading end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _Scripts.Fractions;
using _Scripts.Game.Units;
using _Scripts.Spells;
using External_Assets.TBS_Framework.Scripts.Core;
using External_Assets.TBS_Framework.Scripts.Core.UnitStates;
using JetBrains.Annotations;
using Nordedor.Framework.Core;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Logging;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using _Scripts.Units.UnitAttackTypes;

namespace _Scripts.Units
{
    public abstract class HeroesUnitBase<T> : EffectsUnit, IUnit, IUnitEffects where T: IUnitTemplate
    {
        /// <summary>
        /// Map from destination to path, filled by GetAvailableDestinations, reused by FindPath and
        /// dropped at turn end.
        /// </summary>
        private Dictionary<Cell, List<Cell>> cachedPaths;
        public abstract UnitType UnitType { get; }
        public abstract IUnitTemplate Template { get; }
        public abstract UnitSkin Skin { get; }
        public abstract Sprite Icon { get; }
        public abstract Fraction Fraction { get; }
        public abstract UnitAttackType Attack { get; protected set; }
        public abstract UnitMovementType Movement { get; }
        public abstract UnitDefenseTypes.UnitDefenseType Defense { get; protected set; }

        public abstract int UnitLevel { get; protected set; }
        public abstract string Name { get; }

        public abstract void SetUnit(IUnitStack<T> unitStack);
        
        public event EventHandler UnitClicked;
        public event EventHandler UnitSelected;
        public event EventHandler UnitDeselected;
        public event EventHandler UnitHighlighted;
        public event EventHandler UnitDehighlighted;
        public event EventHandler<AttackEventArgs> UnitAttacked;
        public event EventHandler<UnitDiedEventArgs> UnitDestroyed;
        public event EventHandler<MovementEventArgs> UnitMoved;
        public event EventHandler UnitFinished;
        public event EventHandler<TargetPreviewArgs> UnitTargetted;
        public event EventHandler UnitUnTargetted;
        public UnitState State { get; private set; }
        public List<IUnitBuff> Buffs { get; private set; }
        public int CurrentHealth { get; set; }
        public int ActionPoints { get; set; }
        public int DefensePoints { get; set; }
        public int MovementPoints { get; set; }
        public IUnitStack<T> UnitStack { get; protected set; }
        /// <summary>
        /// False when no stack is set, and also when its count is zero or less.
        /// </summary>
        public bool Alive => UnitStack != null && UnitStack.Count > 0;

        
        public int MaxHealth => (int) UnitStats.Health;
        public float Initiative => UnitStats.Innitiative;

        public bool AttackNeedsPositioning => Attack.AttackNeedsPositioning;


        public bool CanMove => Movement.CanMove(battleGrid, this);

        public bool CanAttack => Attack.CanAttack(battleGrid, this);
        public bool CanPass => Movement.CanPass(battleGrid, this);
        public UnitStats UnitStats { get; protected set; }
        public int UnitStackCount => UnitStack.Count;
        public MonoBehaviour Instance => this;
        public List<Cell> OccupiedCells { get; set; }
        public bool IsMoving { get; set; }
        public Cell FrontCell => GetFrontCell();
        public bool IsAttacking { get; set; }
        public bool Passed { get; set; }

        public UnitOrientation Orientation => orientation;

        private UnitOrientation orientation;
        public Image UnitImage;
        public Image UnitTypeImage;
        public TextMeshProUGUI StackCount;
        public Image HealthImage;
        private ICombatStateMachine battleGrid;
        private AttackResult lastAttackOnMe;

        /// <summary>
        /// Starts true so the first Initialise passes. Initialise sets it to false and Clear sets
        /// it back to true.
        /// </summary>
        private bool destroyed = true;

        protected abstract void InitFromTemplate(ICombatStateMachine grid);

        /// <summary>
        /// Reads through UnitStack, so it needs a stack set.
        /// </summary>
        protected T unitTemplate => UnitStack.UnitTemplate;

        public void TransitionState(UnitState state) => State = State.MakeTransition(state);


        public void SetFrontCell(List<Cell> grid, Cell cell)
        {
            OccupiedCells = GetCellsToOccupy(grid, cell);
        }

        private Cell GetFrontCell()
        {
            // With several cells, a left-facing unit's front is the cell with the largest offset
            // X, and any other orientation uses the smallest. A single-cell unit's front is its
            // only cell.
            var result = OccupiedCells.Count != 1 ? orientation == UnitOrientation.Left ?
                OccupiedCells.Aggregate((maxX, c) => maxX == null || maxX.OffsetCoord.X() < c.OffsetCoord.X() ? c : maxX) 
                : OccupiedCells.Aggregate((minX, c) =>  minX == null ||  minX.OffsetCoord.X() > c.OffsetCoord.X()  ? c : minX)
                :OccupiedCells.First();
            return result;
        }

        public List<Cell> GetCellsToOccupy(List<Cell> grid, Cell value)
        {
            var occupiedCells = new List<Cell>();
            occupiedCells.Add(value);
            if (Template.UnitSize > 1)
            {

                for (int i = 0; i < Template.UnitSize - 1; i++)
                {
                    // Cells are added from farthest to nearest. For UnitSize 3 the X offsets are 2
                    // and then 1 times the negated orientation value, so the body trails behind
                    // value on the side opposite the facing sign.
                    occupiedCells.Add(value.GetByOffset(grid, new Vector3((unitTemplate.UnitSize - 1 - i) * -(int) orientation, 0 , 0)));
                }


            }

            return occupiedCells;
        }
        
        public void Initialise(ICombatStateMachine grid)
        {
            
            // Refuses a unit that was initialised and not cleared since.
            if(!destroyed)
                throw new System.Exception("Something wrong attemting to use uncleared unitt");    
            if(unitTemplate ==null)
                throw new System.Exception("Unit not set");
            
            Buffs = new List<IUnitBuff>();
            State = new UnitStateNormal(this);
            // battleGrid is stored only after this call, so the override must work from its grid
            // argument.
            InitFromTemplate(grid);
            StackCount.text = UnitStack.Count.ToString();
            battleGrid = grid;
            destroyed = false;


            Passed = false;
            UpdateHealthBar();
            UnMark();
        }
        protected override IUnitTemplate GetUnit()
        {
            return Template;
        }

        public void Clear()
        {
            destroyed = true;
            
            // Undo runs for each buff before the list is emptied, so their effects on the unit are
            // reverted, not just forgotten.
            Buffs.ForEach(b => { b.Undo(this); });
            Buffs.Clear();
            Animator.Reset();


        }

        public void SetUnitOrientation(UnitOrientation orientation)
        {
            // The graphic is mirrored by scaling X by the orientation's integer value.
            UnitGraphicRoot.transform.localScale = new Vector3((float)(int)orientation, 1, 1);
            
            // Stored before the size check because the pivot and the animator flip below read it
            // through Orientation.
            this.orientation = orientation;

            if (Template.UnitSize > 1)
            {
                var rect = GetComponent<RectTransform>();
                rect.pivot = new Vector2(Orientation == UnitOrientation.Left ? .75f : .25f,  rect.pivot.y);
            }
            
            Animator.SetOrienationFlip(Orientation == UnitOrientation.Right);

        }
        
        public void AddBuff(IUnitBuff buff)
        {
            // Tracked in Buffs so OnTurnEnd and Clear can later Undo it.
            Buffs.Add(buff);
            buff.Apply(this);
        }
        

        public UnitCombat GetCasualties()
        {
            
            // Finds this player's entry in the partial battle result, then this template's
            // casualties. First throws if the player has no entry, while a missing template gives
            // null.
            return battleGrid.GetPartialResult().Result.First(x=>x.Player.PlayerNumber ==  PlayerNumber)
                .UnitState.FirstOrDefault(x => x.UnitTemplate == Template);
        }
        
        public virtual void OnMouseDown()
        {
            UnitClicked?.Invoke(this, new EventArgs());
        }
        
        public void OnTurnStart()
        {
            MovementPoints = UnitStats.Movement;
            ActionPoints = UnitStats.ActionPoints;
            DefensePoints = UnitStats.DefensePoints;
        }
        
        public void OnTurnEnd()
        {
            // The cached paths were filtered against this turn's MovementPoints and positions, so
            // they are discarded.
            cachedPaths = null;
            // Buffs at Duration 0 are undone and removed, and the rest count down by one. So a
            // buff added with Duration 2 is undone at the third turn end after it was added.
            Buffs.FindAll(b => b.Duration == 0).ForEach(b => b.Undo(this) );
            
            Buffs.RemoveAll(b => b.Duration == 0 );
            Buffs.ForEach(b => b.Duration--);
            Passed = false;
            TransitionState(new UnitStateNormal(this));

            OnUnitUntargetted();
        }
        
        public virtual void OnUnitDestroyed(AttackResult result)
        {
            // Frees every covered cell before the destroyed mark and the UnitDestroyed event.
            OccupiedCells.ForEach(x=>x.IsTaken = false);
            this.MarkAsDestroyed();
            // Unity can't start coroutines on an inactive GameObject, so the defense finishing
            // routine is skipped then. The event still fires.
            if (Instance.gameObject.activeSelf)
            {
                Instance.StartCoroutine(Defense.OnUnitFinished(battleGrid, this));
            }

            UnitDestroyed?.Invoke(this, new UnitDiedEventArgs(result));
        }
        
        public void OnUnitWasAttacked(IUnit attacker, IUnit defender, AttackResult result)
        {
            // Only refreshes the health bar and, when units died, the count label. The stack and
            // CurrentHealth must already hold the post-attack values.
            AdjustStack(result);
            UnitAttacked?.Invoke(this, new AttackEventArgs(attacker, this, result));
        }

        public void OnUnitSelected()
        {
            TransitionState(new UnitStateMarkedAsSelected(this));
            UnitSelected?.Invoke(this, new EventArgs());
            UnitClicked?.Invoke(this, new EventArgs());
        }

        public void OnUnitTurnToPlay()
        {
            if (Alive && gameObject.activeSelf)
            {
                Instance.StartCoroutine(Defense.OnUnitStartToPlay(battleGrid,this));
            }
        }

        public override void OnUnitDeselected()
        {
            TransitionState(new UnitStateMarkedAsFriendly(this));
            UnitDeselected?.Invoke(this, new EventArgs());
            base.OnUnitDeselected();
        }

        public void OnUnitMoved(Cell origin, Cell destination, List<Cell> path, bool stillMovving)
        {
            // Occupied cells follow every step. The attack hook and snapping the transform onto
            // the destination happen only on the last step, when stillMovving is false.
            OccupiedCells = GetCellsToOccupy(battleGrid.Cells, destination);
            if (!stillMovving)
            {
                Attack.UnitMoved(battleGrid, this, path);

                // Converts the destination's world position into the parent's local space so the
                // unit lands exactly on the cell.
                gameObject.transform.localPosition = this.gameObject.transform.parent
                    .InverseTransformPoint(destination.transform.position);
            }
            
            UnitMoved?.Invoke(this, new MovementEventArgs(origin, destination, path, stillMovving));
        }

        public void OnUnitUntargetted()
        {
            UnitUnTargetted?.Invoke(this, EventArgs.Empty);
            UnMarkAsTarget();
        }

        public void OnUnitWasTargetted(IUnit attacker)
        {

            // The preview comes from the attacker's Attack object, evaluated against this unit.
            var preview = attacker.Attack.GetAttackPrewiev(battleGrid, attacker, this);
            
            UnitTargetted?.Invoke(this,new TargetPreviewArgs(){Target = this, Preview = preview});
            MarkAsTarget();

        }

        public void OnUnitWasTargetted(HeroSpell spell, AttackPrewiev spellDamagePreview)
        {
            UnitTargetted?.Invoke(this,new TargetPreviewArgs(){Target = this, Preview = spellDamagePreview});
            MarkAsTarget();
        }

        public float SpellResistance(HeroSpell spell)
        {
            // A dead unit reports 100 instead of asking its Defense.
            return Alive ? Defense.SpellResistance(spell) :100f;
        }
        public void OnUnitFinished()
        {
            MovementPoints = 0;
            IsMoving = false;
            IsAttacking = false;
            TransitionState(new UnitStateMarkedAsFinished(this));
            // The defense finishing coroutine needs an active GameObject, but UnitFinished is
            // raised either way.
            if (gameObject.activeSelf)
            {
                StartCoroutine(Defense.OnUnitFinished(battleGrid,this));
            }

            UnitFinished?.Invoke(this, new EventArgs());

        }

        public void OnUnitPassed()
        {
            Passed = true;
            TransitionState(new UnitStateMarkAsPassed(this));
        }


        public void OnUnitHitTarget()
        {
            Attack.OnUnitHitTarget(this);
        }
        
        public override void MarkAsFinished()
        {
            base.MarkAsFinished();
            
            Log.Debug(name +" player "+PlayerNumber+ " finshed");
        }
        
        public void DealDamage(IUnit other)
        {
            if (Alive && gameObject.activeSelf)
            {
                // The attack runs as a coroutine on this unit. When it can't start, the unit is
                // finished at once instead, which still raises UnitFinished.
                StartCoroutine(Attack.Attack(battleGrid, this, other));
            }
            else
            {
                OnUnitFinished();
                Log.Debug($"Something wronk unit {this.Name} shoudl be attacking but is not Alive {Alive} gameobject.activeSelf {gameObject.activeSelf}");
            }
        }

        public IEnumerator Defend(IUnit attacker, AttackResult damage)
        {
            return Defense.Defend(battleGrid, damage, this, attacker);
        }

        private void AdjustStack(AttackResult result)
        {
            UpdateHealthBar();

            // The count label is refreshed only when units died, while the health bar always is.
            if (result.StackDead > 0)
            {
                    StackCount.text = UnitStack.Count.ToString();
            }
        }
        public void UpdateStack()
        {
            StackCount.text = UnitStack.Count.ToString();
        }

        public void AddStack(int stackCount)
        {
            // Negative values lower the count too, and the label refreshes for any non-zero
            // change.
            this.UnitStack.Count += stackCount;

            if (stackCount != 0)
            {
                UpdateStack();
            }
        }
        
        public void Heal(int amount)
        {
            // The heal amount is clamped to 0 to MaxHealth, and the resulting CurrentHealth is
            // capped at MaxHealth.
            CurrentHealth = Mathf.Min(CurrentHealth + Mathf.Clamp(amount, 0, MaxHealth), MaxHealth);

            if(amount != 0)
            {
                
                UpdateHealthBar();
                }
        }

        public void UpdateHealthBar()
        {
            // A per-unit Health of 0 gives an empty bar rather than a division by zero.
            HealthImage.fillAmount = (UnitStats.Health == 0) ? 0 : (float) (CurrentHealth / UnitStats.Health);
        }

        public bool CanAttackTargetFrom(IUnit other, Cell sourceCell)
        {
            return Attack.CanAttackTargetFrom(battleGrid, this,other,sourceCell);
        }

        public bool IsUnitReachableForAttack(IUnit other, Cell sourceCell, List<Cell> reachablePaths)
        {
            return Attack.IsUnitReachableForAttack(battleGrid, this,other,sourceCell, reachablePaths); 

        }

        public bool CanAttackTarget(IUnit target)
        {
            // True if any cell this unit covers is a valid attack source, so wide units test each
            // body cell.
            return OccupiedCells.Any(x => Attack.CanAttackTargetFrom(battleGrid, this, target, x));
        }

        public List<Cell> GetAttackPositions(IUnit other, List<Cell> reachablePaths)
        {
            return Attack.GetAttackPositions(battleGrid, this, other, reachablePaths);
        }

        public bool IsCellMovableTo(Cell cell)
        {
            return Movement.IsCellMovableTo(battleGrid, this,cell);
        }

        public bool IsCellTraversable(Cell cell)
        {
           return  Movement.IsCellTraversable(battleGrid, this,cell);
        }

        public virtual void MarkAsAttacking(MonoBehaviour other)
        {
        }

        public virtual void Move(Cell destinationCell, List<Cell> path)
        {
            Movement.Move(battleGrid,this,destinationCell, path);
        }
        

        public HashSet<Cell> GetAvailableDestinations(List<Cell> cells)
        {
            // The cache is rebuilt on every call and holds only accepted destinations.
            cachedPaths = new Dictionary<Cell, List<Cell>>();
            
            var cpaths = Movement.cachePaths(cells, this);
            
            foreach (Cell c in cpaths.Keys)
            {
                if (!IsCellMovableTo(c)) continue;
                
                List<Cell> path = cpaths[c];
                //only path that costs <= current movement points
                //only if unit will fit in the cell
                if (path.Sum(cell => cell.MovementCost) <= MovementPoints && GetCellsToOccupy(cells, c).All(x =>x!= null && x.GetDistance(FrontCell) <= MovementPoints))
                {
                    cachedPaths.Add(c, path);
                }
            }

            // Returned as a copy of the keys, so callers can't alter the cache.
            return new HashSet<Cell>(cachedPaths.Keys);
        }
        
        public void Die(int stackCount)
        {
            // The count falls by stackCount but stays between 0 and its current value. 5 units
            // losing 7 leave 0, and a negative stackCount adds nothing.
            this.UnitStack.Count = Mathf.Clamp(this.UnitStack.Count - stackCount,0, UnitStackCount);
            
            if (stackCount > 0)
            {
                // After losses the new top unit starts at full health.
                CurrentHealth = (int)UnitStats.Health;
            }
        }
        

        public List<Cell> FindPath(Cell destination)
        {
            // Cached paths are used only for single-cell units whose destination was accepted by
            // the last GetAvailableDestinations. Every other case searches through Movement.
            var path =
                cachedPaths != null && cachedPaths.ContainsKey(destination) && Template.UnitSize <= 1
                    ? cachedPaths[destination]
                    : Movement.FindPath(battleGrid.Cells, destination, this);
            
            // An empty path to a cell the unit isn't standing on leads to one more Movement
            // search, whose result is returned as is.
            if (!path.Any() && !OccupiedCells.Contains(destination))
            {
                return Movement.FindPath(battleGrid.Cells, destination, this);
            }

            return path;
        }
        

    }
}

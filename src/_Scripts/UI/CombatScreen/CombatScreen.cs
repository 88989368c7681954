/*
 * Runs the combat screen UI on top of the injected combat state machine. WithParams defers
 * BaseSetup until after Start; BaseSetup sets the arena background, hands the players to the state
 * machine and starts the game. The handlers that Start subscribes to the machine's events then
 * drive the rest: the turn order panel, the text log, floating casualty numbers, the spell book
 * button and the Pass and Skip buttons. A BattleStatistics record gathers the arena, speed, turns,
 * spells and duration. It is raised through the static OnGameFinished event when the game ends or
 * when a confirmed Back leaves the fight, and Time.timeScale is reset to 1 on both paths.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using External_Assets.TBS_Framework.Scripts.Core;
using Zenject;
using TMPro;
using Nordedor.Framework.ScreenManager;
using _Scripts.Heroes.HeroEffects;
using _Scripts.Players;
using _Scripts.Utils;
using _Scripts.UI.Common;
using Nordedor.Framework.Audio;
using _Scripts.UI;
using Nordedor.Framework.ScreenManager.Base;
using _Scripts.Game;
using _Scripts.Game.Progress;
using _Scripts.Cards.Spells;
using _Scripts.Units;
using DG.Tweening;
using Nordedor.Framework.Core;
using _Scripts.Cards;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.ObjectPooling;
using _Scripts.Screens;
using _Scripts.Screens.Popups;
using Nordedor.Framework.UnityComponents;
using GenericPopup = Nordedor.Framework.ScreenManager.GenericPopup;
using Nordedor.Framework.UnityComponents.Extensions;

namespace _Scripts.UI.CombatScreen
{
    [View("CombatScreen", false, true)]
    public class CombatScreen : ScreenView
    {
        public UnitTurnOrderPanel UnitOrderPanel;

        public HeroSpellBookPanel SpellBookBookPanel;

        public TextMeshProUGUI InfoPanell;

        public UnitInfoPanel UnitDetailsPanel;

        public DisloveEffect UnitIconOverlay;

        public TextMeshProUGUI GridInfoText;

        public TextMeshProUGUI SpeedButtonLabel;

        public HeroHeader[] PlayersPanels;

        public UnitTargettingPanel TargettingPanel;

        public Button Pass;

        public Button Skip;

        public SpellBookButton SpellBookButton;

        public Transform InfoPopup;

        public UnitEffectPrefab DeathEffect;

        public Toggle SpeedTogle;

        public Toggle AutoFightTogle;

        public RectTransform InfoPanelTransform;

        public ArenaObjectRepository ArenaLevels;

        [Inject]
        public ITooltipService Toolltip;

        [Inject]
        public ICombatStateMachine CombatStateMachine;

        [Inject]
        private GameBackgroundService gameBacgroundService;

        /// <summary>
        /// Set from the state machine's current unit in UnitChanged; Update reads it every frame to
        /// decide whether Pass is clickable.
        /// </summary>
        private IUnit _currentUnit;

        private const string CriticalHitString = "CriticalHit";

        /// <summary>
        /// The screen shown when the player leaves through Back. WithBackScreen sets it, and
        /// BaseSetup falls back to MainMenuScreen if it is still null.
        /// </summary>
        private Type backScreen;

        /// <summary>
        /// A new record is made in each BaseSetup; ToggleSpeed and OnPlayer1AI write to it, so they
        /// rely on a setup having run first.
        /// </summary>
        private BattleStatistics BattleStats;

        private DateTime fightStarted;

        [Inject]
        private FlyCamService camService;

        /// <summary>
        /// Ranges from 1 to 3 and is mapped to a time scale by GetSpeedScale. Only Start resets it,
        /// so a later fight on the same screen keeps the last chosen speed.
        /// </summary>
        private byte speed;

        /// <summary>
        /// Static, so a subscriber is attached to the class rather than to one screen instance;
        /// SetupScreen removes its own handler inside that handler.
        /// </summary>
        public static event EventHandler<BattleStatistics> OnGameFinished;

        /// <summary>
        /// Only the popup's confirm action ends the fight; dismissing the popup leaves combat
        /// running.
        /// </summary>
        public override void Back()
        {
            CombatStateMachine.OnUIClick();
            _screenManager.ShowScreen<GenericHeroesPopup>(null)
                .WithParams(GenericPopup.GenericPopupType.Confirm, "Are you sure?")
                .SetDescription("When you leave your dead units will be lost.")
                .SetConfirmAction(() =>
                {
                    // The fight may be running at 2x or 5x; without this reset the next screen
                    // would run at that speed too.
                    Time.timeScale = 1;
                    // Before Cancel, which clears the units that EndCombat unhooks.
                    TargettingPanel.EndCombat(CombatStateMachine);
                    CombatStateMachine.Cancel();
                    _screenManager.ShowScreen(backScreen, null);
                    UnitOrderPanel.Clear();
                    CombatStateMachine.Clear();
                    UnitDetailsPanel.Hide();
                    // The partial result outlives Cancel and Clear: it holds this fight's
                    // casualties until the next fight's setup.
                    BattleStats.Result = CombatStateMachine.GetPartialResult();
                    BattleStats.Duration = TimeService.Now - fightStarted;
                    OnGameFinished?.Invoke(this, BattleStats);
                });
        }

        /// <summary>
        /// The state machine and panel subscriptions are made once for the screen's lifetime and
        /// are not removed here.
        /// </summary>
        void Start()
        {
            base.Start();
            CombatStateMachine.GameStarted += GameStarted;
            CombatStateMachine.TurnSarted += NewTurn;
            CombatStateMachine.TurnEnded += TurnEnd;
            CombatStateMachine.GameEnded += GameEnded;
            CombatStateMachine.UnitChanged += UnitChanged;
            CombatStateMachine.UnitDied += UnitDead;
            CombatStateMachine.UnitAttcaked += UnitAttcaked;
            CombatStateMachine.UnitPassed += UnitPassed;
            CombatStateMachine.CellClicked += OnGridClicked;
            // Cell clicks and unit clicks share one handler, which closes the unit details panel.
            CombatStateMachine.UnitClicked += OnGridClicked;
            UnitOrderPanel.OnSlotClicked += UnitSlotClicked;
            SpellBookBookPanel.OnSpellClick += OnSpellClick;
            SpellBookBookPanel.OnSpellInfoClick += OnSpellInfoClick;
            SpellBookButton.OnSpellBooClick += SpellBookClick;
            UnitDetailsPanel.OnBuffClick += OnBuffInfoClick;
            speed = 1;
        }

        /// <summary>
        /// Returns this so WithBackScreen and DisableAutoFight can be chained onto it.
        /// </summary>
        public CombatScreen WithParams(List<IPlayerSetup> players, int arena)
        {
            EnsureAfterStartRun(() => { BaseSetup(players, arena); });
            return this;
        }

        private void BaseSetup(List<IPlayerSetup> players, int arena)
        {
            fightStarted = TimeService.Now;
            BattleStats = new BattleStatistics
            {
                Arena = arena
            };
            var arenaObject = ArenaLevels.GetObject(arena);
            gameBacgroundService.SetBackground(arenaObject.MapBackground, Color.white);
            // Runs before SetupPlayers, so the toggle is reset before the new fight's players
            // exist.
            CheckAutoFight(players);
            CombatStateMachine.SetupPlayers(players, arenaObject);
            // Only a card hero (an arena battle's) has battle stats; a versus battle's leaves them
            // empty. It must come after SetupPlayers.
            BattleStats.Player = CombatStateMachine.GetPlayer(0).PlayerHero as CardsPlayerHero;
            CombatStateMachine.StartGame();
            InfoPanell.text = string.Empty;
            Pass.interactable = true;
            // PlayersPanels needs at least players.Count entries. Each player's spell effects
            // start from its header icon.
            for (var i = 0; i < players.Count; i++)
            {
                PlayersPanels[i].SetHero(players[i].Player.PlayerHero, players[i].Player.PlayerNumber);
                players[i].Player.SpellOrigin = PlayersPanels[i].Icon.transform;
            }

            if (backScreen == null)
            {
                backScreen = typeof(MainMenuScreen);
            }
            // Applies the speed kept from the previous fight; with speed 3 this sets timeScale to
            // 5 and the label to "3x".
            Time.timeScale = GetSpeedScale(speed);
            BattleStats.Speed = speed;
            SpeedButtonLabel.text = string.Format("{0}x", speed);
        }

        /// <summary>
        /// Maps speed 1 to 1, 2 to 2 and 3 to 5; any other value gives 1.
        /// </summary>
        private float GetSpeedScale(byte speed)
        {
            switch (speed)
            {
                case 1:
                    return 1;
                case 2:
                    return 2;
                case 3:
                    return 5;
                default:
                    return 1;;
            }  
        }

        /// <summary>
        /// Sets the toggle to off and makes it visible, whatever the player list holds.
        /// </summary>
        private void CheckAutoFight(List<IPlayerSetup> players)
        {
            AutoFightTogle.Set(false, false);
            AutoFightTogle.gameObject.Activate();
        }

        /// <summary>
        /// Deferred in the same way as WithParams; it hides the auto-fight toggle for this fight.
        /// </summary>
        public CombatScreen DisableAutoFight()
        {
            EnsureAfterStartRun(() =>
            {
                AutoFightTogle.gameObject.Deactivate();
                 
            });

            return this;
        }

        public CombatScreen WithBackScreen<T>()
        {
            backScreen = typeof(T);
            return this;
        }

        /// <summary>
        /// Takes the unit out of the turn order, logs its death, and places both a pooled death
        /// effect and the dissolve overlay at the unit's position in this screen's rect space.
        /// ForceUpdateCanvases lays out the new log text at once.
        /// </summary>
        void UnitDead(object sender, IUnit unit)
        {
            UnitOrderPanel.RemoveUnit(unit);
            InfoPanell.text += $"\n <b>{unit.Name}</b> died.";
            var position = GetEntityPosition(unit, transform);
            PrefabPool<UnitEffectPrefab>.Instance.GetEffect(DeathEffect, transform).GetComponent<RectTransform>().anchoredPosition = position;
            UnitIconOverlay.GetComponent<RectTransform>().anchoredPosition = position;
            UnitIconOverlay.Trigger(unit);
            Canvas.ForceUpdateCanvases();
        }

        /// <summary>
        /// A null Attacker is logged as damage suffered with no source. FullDamage is shown rounded
        /// to a whole number, so 12.6 appears as 13, and the "died" suffix appears only when
        /// StackDead is above 0.
        /// </summary>
        void UnitAttcaked(object sender, AttackEventArgs attack)
        {
            if (attack.Attacker != null)
            {
                InfoPanell.text += attack.Damage.StackDead > 0
                    ? $"\n <b>{attack.Attacker.Name}</b> attacked <b>{attack.Defender.Name}</b> {(attack.Damage.IsCriticalHit ? CriticalHitString : string.Empty)} for  <color=red>{attack.Damage.FullDamage:0}</color> dammage. {attack.Damage.StackDead} died"
                    : $"\n <b>{attack.Attacker.Name}</b> attacked <b>{attack.Defender.Name}</b> {(attack.Damage.IsCriticalHit ? CriticalHitString : string.Empty)} for  <color=red>{attack.Damage.FullDamage:0}</color> dammage.";
            }
            else
            {
                InfoPanell.text += attack.Damage.StackDead > 0
                    ? $"\n <b>{attack.Defender.Name}</b> suffered <color=red>{attack.Damage.FullDamage:0}</color> dammage. {attack.Damage.StackDead} died"
                    : $"\n <b>{attack.Defender.Name}</b>  suffered <color=red>{attack.Damage.FullDamage:0}</color> dammage.";
            }

            Canvas.ForceUpdateCanvases();
     
            if (attack.Damage.StackDead > 0)
            {
                // For 3 dead the text reads "-3", placed 200 units above the defender. It shows
                // over 0.3s, then rises 150 units over 0.7s. The 1.3s hide is joined to that rise,
                // so it starts with the rise and the sequence lasts 1.6s.
                GridInfoText.text = "-" + attack.Damage.StackDead;
                var t = GridInfoText.GetComponent<RectTransform>();
                t.anchoredPosition = GetEntityPosition(attack.Defender, transform) + new Vector3(0, 200, 0);
                DOTween.Sequence()
                    .Append(GridInfoText.transform.DOAnimateShow(0.3f)).Append(t.DOAnchorPosY(t.anchoredPosition.y + 150,0.7f))
                    .Join(GridInfoText.transform.DOAnimateHide(1.3f));
            }

            if (attack.Damage.StackDead > 0)
            {
                // The defender's slot is refreshed only when members of its stack died.
                this.UnitOrderPanel.Refresh(attack.Defender);
            }

            if (attack.Damage.IsCriticalHit)
            {
               camService.Shake();
            }
        }

        void UnitChanged(object sender, ICombatStateMachine obj)
        {
           
            // The cast needs the injected machine to be a GridCombatStateMachine, or this throws.
            _currentUnit = ((GridCombatStateMachine)CombatStateMachine).CurrentPlayingUnit;
            if (_currentUnit != null)
            {
                UnitOrderPanel.SetPlayingUnit(_currentUnit);
            }
            // Skip can be clicked only during player 0's turns, and SkipUnit turns it off again
            // until the next unit change.
            if (CombatStateMachine.CurrentPlayerNumber == 0)
            {
                Skip.interactable = true;
            }
            else
            {
                Skip.interactable = false;
            }
        }

        private void UnitPassed(object sender, UnitPassedParams unit)
        {
            
            if (unit.Unit != null)
            {
               
                // Moves the passing unit to the index the state machine reports; a null unit
                // leaves the order unchanged.
                UnitOrderPanel.PushUnitToindex(unit.Unit, unit.Index);
                
            }
           
        }

        /// <summary>
        /// Removes the spell-cast handler that GameStarted added. Clear runs last, after
        /// OnGameFinished, so subscribers still see the finished state.
        /// </summary>
        void GameEnded(object sender, GameResult result)
        {
            UnitOrderPanel.Clear();
            CombatStateMachine.GetPlayer(0).OnSpellCast -= OnHeroSpellCast;
            Time.timeScale = 1;
            TargettingPanel.EndCombat(CombatStateMachine);
            BattleStats.Result = result;
            BattleStats.Duration = TimeService.Now - fightStarted;
            OnGameFinished?.Invoke(this, BattleStats);
            CombatStateMachine.Clear();
        }


        void TurnEnd(object sender, ICombatStateMachine grid)
        {

            // Flashes InfoPopup at the end of each turn: 0.25s in, 0.2s held, 0.25s out.
            DOTween.Sequence()
                .Append(InfoPopup.DOAnimateShow(0.25f)).AppendInterval(0.2f)
                .Append(InfoPopup.DOAnimateHide(0.25f));

            BattleStats.Turns++;
        }

        void NewTurn(object sender, ICombatStateMachine grid)
        {
            // The turn order panel is rebuilt from the state machine at the start of every turn.
            UnitOrderPanel.Create((GridCombatStateMachine)CombatStateMachine);
            var player = grid.GetPlayer(0);
            // The spell book can be clicked only if player 0 has at least one spell whose ManaCost
            // is no higher than the hero's current mana.
            SpellBookButton.Interactable = player.PlayerHero.Spells.Collection.Count > 0 &&
                                           player.PlayerHero.Spells.Collection.Any(x =>
                                               x.ManaCost <= player.PlayerHero.CurrentMana);
        }

        void GameStarted(object sender, ICombatStateMachine grid)
        {
            // Only player 0's casts are tracked, and GameEnded removes this handler.
            var player = CombatStateMachine.GetPlayer(0);
            player.OnSpellCast += OnHeroSpellCast;
            SpellBookButton.Refresh(player.PlayerHero.CurrentMana, player.PlayerHero.MaxMana, false);
            TargettingPanel.StartCombat(CombatStateMachine);
        }

        /// <summary>
        /// A sender that is not an IHeroesPlayer is ignored. After a cast, the button stays
        /// disabled for the rest of the turn once SpellCastThisTurn is set, and the spell's type is
        /// recorded in the stats.
        /// </summary>
        private void OnHeroSpellCast(object sender, DynamicHeroSpell e)
        {
            var player = sender as IHeroesPlayer;
            if (player != null)
            {
                SpellBookButton.Refresh(player.PlayerHero.CurrentMana, player.PlayerHero.MaxMana, true);
                SpellBookButton.Interactable = !player.SpellCastThisTurn;
                BattleStats.SpellsUsed++;
                BattleStats.UsedSpellTypes.Add(e.Spell.Type);
            }
        }

        private void UnitSlotClicked(UnitTurnOrderSlot slot)
        {
            CombatStateMachine.OnUIClick();
            UnitDetailsPanel.SetUnit(slot.Unit);
            // Puts the details panel 100 units above the clicked slot, in this screen's local
            // space.
            UnitDetailsPanel.transform.localPosition = transform.InverseTransformPoint(slot.transform.position) + new Vector3(0,100,0);
            UnitDetailsPanel.Show();
            
        }

        private void OnSpellClick(object sender, DynamicHeroSpell spell)
        {
            // Compares the current player's mana with the card's cost at the spell's level. If the
            // mana is too low, nothing happens and the spell book stays open.
            if (CombatStateMachine.CurrentPlayer.PlayerHero.CurrentMana >= spell.Spell.Card.GetCardStats(spell.Stats.Level).ManaCost)
            {
                SpellBookBookPanel.transform.DOAnimateHide(0.2f);
                ((GridCombatStateMachine)CombatStateMachine).OnSpellClicked(spell, CombatStateMachine.CurrentPlayer);
            }
        }

        /// <summary>
        /// Gets clicks through a static AbilitiesPanel event that is subscribed only while this
        /// screen is enabled.
        /// </summary>
        private void OnAbilityInfoClick(object sender, AbilityPrefab e)
        {
            Toolltip.Show(e.Ability.Description, e.transform, true);
        }

        private void OnBuffInfoClick(object sender, IUnitBuff e)
        {
            // The sender must be a MonoBehaviour, since the tooltip is anchored to its transform.
            Toolltip.Show(e.Description, ((MonoBehaviour)sender).transform);
        }

        private void OnSpellInfoClick(object sender, DynamicHeroSpell e)
        {
            // The sender must be a HeroSpellPrefab; its spell's description is built for the
            // spell's level.
            Toolltip.Show(e.Spell.GetDescription(e.Stats.Level), ((HeroSpellPrefab)sender).transform);
        }

        public void SkipUnit()
        {
            CombatStateMachine.OnUIClick();
            CombatStateMachine.Skip(true);
            Skip.interactable = false;
        }

        public void PassUnit()
        {
            CombatStateMachine.OnUIClick();
            CombatStateMachine.Pass();
        }

        private void SpellBookClick(object sender, SpellBookButton e)
        {
            // Works as a toggle: a visible book is hidden. Opening it also hides the unit details,
            // and happens only on player 0's turn.
            if (SpellBookBookPanel.Visible)
            {
                SpellBookBookPanel.transform.DOAnimateHide(0.3f);
            }
            else
            {
                UnitDetailsPanel.Hide();
                var player = CombatStateMachine.CurrentPlayer;
                if (player.PlayerNumber == 0)
                {
                    SpellBookBookPanel.Init(player.PlayerHero.Spells.Collection, player.PlayerHero.CurrentMana,
                        player.PlayerHero.MaxMana, player.SpellCastThisTurn);
                    SpellBookBookPanel.transform.DOAnimateShow(0.3f);
                    CombatStateMachine.OnUIClick();
                }
            }
        }
        
       

        void Update()
        { 
            // Runs every frame, so it overrides the Pass.interactable = true set in BaseSetup from
            // the next frame on.
            if (_currentUnit != null && _currentUnit.CanPass)
            {
              Pass.interactable = true;
            }
            else
            {
                Pass.interactable = false;
            }
        }

        private void OnEnable()
        {
            AbilitiesPanel.OnAbilityClick += OnAbilityInfoClick;
        }

        private void OnDisable()
        {
            AbilitiesPanel.OnAbilityClick -= OnAbilityInfoClick;
        }

        public void Reset()
        {
            // A y scale of 0 collapses the spell book panel before the state machine restarts.
            SpellBookBookPanel.transform.localScale = new Vector3(1, 0, 1);
            CombatStateMachine.Restart();
        }

        public void ToggleSpeed()
        {

            // Cycles 1 → 2 → 3 → 1; pressing it at 3 returns to 1, sets timeScale to 1 and shows
            // "1x".
            speed++;
            if (speed > 3)
            {
                speed = 1;
            }
            Time.timeScale = GetSpeedScale(speed);
            BattleStats.Speed = speed;
            SpeedButtonLabel.text = string.Format("{0}x", speed);
        }
        

        /// <summary>
        /// Converts the entity's RectTransform position into the parent's rect space, so the
        /// entity's Instance must have a RectTransform.
        /// </summary>
        public static Vector3 GetEntityPosition(IMonoInstance entity, Transform parent)
        {
            var pos = entity.Instance.transform.position;
            return entity.Instance.GetComponent<RectTransform>().SwitchToRectTransform(parent.GetComponent<RectTransform>());
        }

        public void ClearGrid()
        {
            CombatStateMachine.Clear();
        }

        public void InfoPanelRolloutClick()
        {
            // Toggles the log between 130 and 35 units tall over 0.6s. The check is for exactly
            // 130, so a click during the animation, or at any other height, expands it to 130.
            if (InfoPanelTransform.sizeDelta.y == 130)
            {
                InfoPanelTransform.DOSizeDelta(new Vector2(InfoPanelTransform.sizeDelta.x, 35), 0.6f);
            }
            else
            {
                InfoPanelTransform.DOSizeDelta(new Vector2(InfoPanelTransform.sizeDelta.x, 130), 0.6f);
            }
        }


        public void OnPlayer2AI(bool isAi)
        {
            ReplacePlayer(isAi, 1);
        }

        

        /// <summary>
        /// Setting player 0 to AI counts as auto fight in the stats.
        /// </summary>
        public void OnPlayer1AI(bool isAi)
        {
            ReplacePlayer(isAi, 0);
            BattleStats.AutoFight = isAi;
        }

        /// <summary>
        /// Replaces the controller of the given player slot with a new human or a new
        /// HeroesSimpleCasterAi, then passes the click to the state machine.
        /// </summary>
        private void ReplacePlayer(bool isAi, int playerNumber)
        {
            IPlayer player;
            if (!isAi)
            {
                player = new HeroesHumanPlayer();
            }
            else
            {
                player = new HeroesSimpleCasterAi();
            }

            CombatStateMachine.ReplacePlayer(player, playerNumber);
            CombatStateMachine.OnUIClick();
        }

        private void OnGridClicked(object sender, EventArgs args)
        {
            UnitDetailsPanel.Hide();
        }
    }
}

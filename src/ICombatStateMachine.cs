/*
 * Contract for the combat controller. It holds cells and units, tracks a CellGridState, and raises
 * events through the battle, from level loading and game start to turns, unit actions, spell
 * casts, and the game ending or being cancelled. Players are installed with SetupPlayers for an
 * arena, looked up by number with GetPlayer, and swapped with ReplacePlayer, and each IPlayer.Play
 * receives this machine.
 */
using System;
using System.Collections.Generic;
using _Scripts.Game;
using _Scripts.Game.Progress;
using _Scripts.Players;
using _Scripts.Units;
using External_Assets.TBS_Framework.Scripts.Core;
using UnityEngine;

public interface ICombatStateMachine : ICellHolder, IUnitHolder, ICurrentState<CellGridState>
{
    event EventHandler LevelLoadingDone;
    event EventHandler<ICombatStateMachine> GameStarted;
    event EventHandler LevelLoading;
    /// <summary>
    /// GameEnded and GameCancelled both carry a GameResult.
    /// </summary>
    event EventHandler<GameResult> GameEnded;
    event EventHandler<GameResult> GameCancelled;
    
    event EventHandler<ICombatStateMachine> TurnEnded;
    event EventHandler<ICombatStateMachine> TurnSarted;
    event EventHandler<ICombatStateMachine> UnitChanged;
    event EventHandler<IUnit> UnitDied;
    event EventHandler<AttackEventArgs> UnitAttcaked;
    event EventHandler<UnitPassedParams> UnitPassed;
    event EventHandler<UnitCreatedEventArgs> UnitAdded;
    event EventHandler<HeroSpellCastArgs> SpellCast;
    event EventHandler CellClicked;
    event EventHandler UnitClicked;

    IHeroesPlayer CurrentPlayer { get; }
    int CurrentPlayerNumber { get; }
    int CurrentTurn { get; }

    IHeroesPlayer GetPlayer(int playerNuamber);
    void StartGame();
    void EndTurn();
    /// <summary>
    /// When omitted, useEffect defaults to false and userSkiped to true.
    /// </summary>
    void Skip(bool useEffect = false, bool userSkiped = true);
    void Restart();
    void SetupPlayers(List<IPlayerSetup> players, ArenaObject arena);
    void Pass();
    void Clear();
    void Cancel();
    void OnUIClick();
    void ReplacePlayer(IPlayer player, int playerNumber);
    bool Passable(IUnit unit);
    void SetClickable(bool registerClicks);
    GameResult GetPartialResult();

}

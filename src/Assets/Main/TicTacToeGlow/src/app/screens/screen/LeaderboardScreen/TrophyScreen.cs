/*
 * A leaderboard screen that joins the injected leaderboard state with the player's progress and
 * tracked battle stats. Init points the base screen's _leaderboard at that state, sets up the
 * scroller with the rewards for the current rank, and fills the trophy, arena, most-used and
 * best-players panels. While the screen is enabled it scrolls to the player and mirrors the league
 * timer's countdown into LeagueTimer. For as long as the screen exists it listens for row clicks
 * and opens the settings popup when the player's own row is clicked.
 */
using System;
using _Scripts.Game.Audio;
using _Scripts.Game.Progress;
using _Scripts.Players;
using _Scripts.Screens;
using _Scripts.Screens.Popups;
using _Scripts.UI.Home;
using _Scripts.UI.Statistics;
using _Scripts.Utils;
using Assets.Main.TicTacToeGlow.src.game.leaderboard;
using Assets.Scripts.UI.Popup;
using Assets.Scripts.UI.SwipeTab;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Helpers;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.ScreenManager.Base;
using Nordedor.Framework.Services.Leaderboards;
using Nordedor.Framework.ScriptableAssets;
using TMPro;
using UnityEngine;
using Zenject;

namespace Assets.Main.TicTacToeGlow.src.app.screens.screen.LeaderboardScreen
{
  [View("TrophyScreen", false, persistent: true)]
  public class TrophyScreen : BaseLeadeboardScreen
  {
    public TrophyDetails TrophyDetails;
    public ArenaHeader ArenaDetails;
    public BestPlayersPanel BestPlayers;
    public TextMeshProUGUI LeagueTimer;
    public MostUsedPanel MostUsedPanel;
    public ArenaLeadearboardRewardsConfig LeaderboardRewards;

    [Inject] PlayerLeaderboardState playerLeaderboard;
    [Inject] private PlayerDetails player;
    [Inject] private GameEventsTracker tracker;
    [Inject] private BattleProgress playerProgress;

    public override void Back()
    {
      base.Back();
      _screenManager.ShowScreen<MainMenuScreen>();
    }

    /// <summary>
    /// The static row event is subscribed here and removed in OnDestroy.
    /// </summary>
    private void Start()
    {
      PlayerLeaderboardRowScript.OnLeaderboardRowClick += OnLeaderboardRowScript;
    }

    private void OnDestroy()
    {
      PlayerLeaderboardRowScript.OnLeaderboardRowClick -= OnLeaderboardRowScript;
    }

    private void OnLeaderboardRowScript(object sender, PlayerLeaderboardScore e)
    {
      // Only the local player's own row reacts, and the match is made by username.
      if (e.Username == playerLeaderboard.Leaderboard.Player.Username)
      {
        _screenManager.ShowScreen<SettingsPopup>();
      }
    }

    public override void Init(ScreenInitParams initParams)
    {
      _leaderboard = playerLeaderboard;
      // Rewards come from CurrentRank, so the leaderboard state must already hold the current rank
      // when Init runs.
      SetupScroller(playerLeaderboard, GetRewards());
      TrophyDetails.SetDetails(player, playerProgress.Progress, tracker.Stats.UnitsKilled);
      MostUsedPanel.Init(tracker, player);

      ArenaDetails.SetArena(playerProgress.Progress.ArenaProgres.MaxArenaReached);

      // The first name is always the top-ranked entry. The other two are independent random picks
      // from the top eight, so they can repeat each other or the first. GetRange(0, 8) throws when
      // fewer than eight players are listed, so Init needs at least eight.
      BestPlayers.SetPlayers(
              _leaderboard.Leaderboard.Players[0].Username,
              _leaderboard.Leaderboard.Players.GetRange(0, 8).SelectRandom().Username,
              _leaderboard.Leaderboard.Players.GetRange(0, 8).SelectRandom().Username);
    }

    public RangeBasedRewards GetRewards()
    {
      // LeaderboardRewards turns the current rank into a range-based reward set.
      return LeaderboardRewards.GetRewards(playerLeaderboard.Leaderboard.CurrentRank);
    }

    private void OnEnable()
    {
      // This runs on every enable, so reopening the screen scrolls to the player's row again.
      StartCoroutine(ScrollToPlayer(InfinityScroller, playerLeaderboard.Leaderboard));
      // This subscription is paired with the removal in OnDisable, so the countdown label only
      // updates while the screen is enabled.
      playerLeaderboard.LeaderboarTimer.OnRemainingTimeUpdate += LeaderboarTimerOnOnRemainingTimeUpdate;
    }

    private void LeaderboarTimerOnOnRemainingTimeUpdate(object sender, TimeSpan e)
    {
      LeagueTimer.text = DateTimeHelper.FormatTimeIntervalCountdown(e);
    }

    private void OnDisable()
    {
      playerLeaderboard.LeaderboarTimer.OnRemainingTimeUpdate -= LeaderboarTimerOnOnRemainingTimeUpdate;
    }
  }
}

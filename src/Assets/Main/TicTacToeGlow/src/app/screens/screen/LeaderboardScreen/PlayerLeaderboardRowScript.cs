/*
 * A leaderboard row in an infinite scroll view that shows one player's rank, name and score.
 * GetItem maps a list index to an entry in the shared leaderboard state, and SetUpItem fills the
 * labels from the row's current _item. SetLeaderboard must be called first, because both methods
 * read that state. Clicks raise a static event that carries the row's entry.
 */
using System;
using _Scripts.Players;
using Assets.Main.TicTacToeGlow.src.app.screens.screen.LeaderboardScreen;
using Assets.Main.TicTacToeGlow.src.game.leaderboard;
using Nordedor.Framework.Core.Helpers;
using Nordedor.Framework.Core.Logging;
using Nordedor.Framework.Scrolling.InfinityScrollView.Script;
using Nordedor.Framework.ScriptableAssets;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.TicTacToeGlow.src.app.screens.screen.LeaderboardScreen
{
  public class PlayerLeaderboardRowScript : InfinityBaseItemGeneric<PlayerLeaderboardScore>
  {
    public Image               Background;
    public TextMeshProUGUI     RankLabel;
    public TextMeshProUGUI     UsernameLabel;
    public Image               IconImage;
    public Image               RankUpImage;
    public TextMeshProUGUI     ScoreText;
    public BoolBasedGraphic    BackgroundGraphic;

    private bool                _runIconRoutine;
    private Coroutine           _runnignRoutine;
    private PlayerLeaderboardState playerLeaderboard;
    public static event EventHandler<PlayerLeaderboardScore> OnLeaderboardRowClick;

    public void SetLeaderboard(PlayerLeaderboardState leaderboard)
    {
      playerLeaderboard = leaderboard;
    }

    public override void SetUpItem(PlayerLeaderboardScore item)
    {
      RankLabel.text = StringHelper.AddOrdinal(_item.Rank);
      UsernameLabel.text = _item.Username;
      ScoreText.text = _item.Score.ToString();

      // Usernames decide the highlighted background, so any entry that has the local player's name
      // gets the own-player graphic.
      Background.sprite = BackgroundGraphic.GetGraphic(playerLeaderboard.Leaderboard.Player.Username == _item.Username);
      // Only entries whose Move is Up show the rank-up marker; every other move hides it, so a
      // reused row keeps no stale marker.
      RankUpImage.gameObject.SetActive(_item.Move == LeaderboardMove.Up);
    }

    public override PlayerLeaderboardScore GetItem(int index)
    {
      // Indexes straight into Players, so an out-of-range index throws instead of returning null.
      return playerLeaderboard.Leaderboard.Players[index];
    }

    public void OnClick()
    {
      Log.Debug($"Click {_item.Username}");
      // The event is static, so one subscriber hears clicks from every row instance, with the row
      // as sender.
      OnLeaderboardRowClick?.Invoke(this, _item);
    }
  }
}

/*
 * Base screen for leaderboards shown in an InfinityScrollView. SetupScroller installs
 * CreateLeaderboardRow as the row factory and, on first setup, adds one range-reward row per
 * reward range as a skip item. It sizes the scroller from _leaderboard's player count, so a
 * subclass must set _leaderboard first. ScrollToPlayer is a coroutine that waits three frames,
 * then jumps or slides to the player's row.
 */
using System;
using System.Collections;
using _Scripts.Players;
using Assets.Main.TicTacToeGlow.src.game.leaderboard;
using Nordedor.Framework.ScriptableAssets;
using Nordedor.Framework.ScriptableAssets.SerializedModels;
using Nordedor.Framework.Scrolling.InfinityScrollView.Script;
using Nordedor.Framework.ScreenManager;
using UnityEngine;
using Assets.Main.TicTacToeGlow.src.app.screens.screen.LeaderboardScreen;

namespace Assets.Scripts.UI.Popup
{
    public class BaseLeadeboardScreen : ScreenView
    {
        public InfinityScrollView InfinityScroller;
        public RangeRewardRow _RangeRow;

        protected PlayerLeaderboardState _leaderboard;

        protected GameObject CreateLeaderboardRow()
        {
            var prefab = Instantiate(InfinityScroller.prefab).GetComponent<PlayerLeaderboardRowScript>();

            prefab.SetLeaderboard(_leaderboard);

            return prefab.gameObject;
        }

        protected void SetupScroller(PlayerLeaderboardState playerLeaderboard, RangeBasedRewards rangeRewards)
        {
            InfinityScroller._InstantioatorFunction = CreateLeaderboardRow;
            InfinityScroller.skipItemSize = rangeRewards._RangeRewards.Length;

            // Skip rows are added only while the list is empty, so repeated setup does not
            // duplicate them; skipItemSize is still refreshed on every call.
            if (InfinityScroller.list_skip_Index.Count == 0)
            {
                for (int i = 0; i < rangeRewards._RangeRewards.Length; i++)
                {
                    RangeRewardDefinition rewardDefenition = rangeRewards._RangeRewards[i];

                    // A RangeEnd of zero or below becomes skip index 0.
                    InfinityScroller.list_skip_Index.Add(rewardDefenition.RangeEnd > 0 ? rewardDefenition.RangeEnd : 0);

                    var skipRow = Instantiate(_RangeRow, transform).GetComponent<RangeRewardRow>();

                    skipRow.SetRewards(rewardDefenition, i);

                    InfinityScroller.list_skip_Object.Add(skipRow.gameObject);
                }
            }


            InfinityScroller.Setup(_leaderboard.Leaderboard.Players.Count);
        }

        public IEnumerator ScrollToPlayer(InfinityScrollView infinityScroller, PlayerLeaderboard laderboard)
        {
            yield return null;
            yield return null;
            yield return null;

            // The player's row is at Rank - 1. For example, a current index of 2 and rank 50
            // differ by 48, so the slide path is taken.
            if (Mathf.Abs(infinityScroller.GetCurrentIndex() - laderboard.Player.Rank) > 5)
            {
                var diff = laderboard.Player.PreviousRank - laderboard.Player.Rank;

                // Examples: PreviousRank 0 starts at 170. Previous 20 and rank 60 give diff -40
                // and start 29. Previous 100 and rank 50 give diff 50 and start 91. Previous 55
                // and rank 50 give start 54.
                var startFrom = laderboard.Player.PreviousRank == 0 ? 170
                    : diff < -30 ? laderboard.Player.Rank - 31
                    : diff > 40 ? laderboard.Player.Rank + 41
                    : laderboard.Player.PreviousRank - 1;

                // When the start already equals the target row, the index is set directly instead
                // of sliding.
                if (startFrom != laderboard.Player.Rank - 1)
                {
                    infinityScroller.SlideFrom(startFrom, laderboard.Player.Rank - 1, 1f);
                }
                else { infinityScroller.SetCurrentIndex(laderboard.Player.Rank - 1); }
            }
            else
            {
                infinityScroller.SetCurrentIndex(laderboard.Player.Rank - 1);
            }
        }
    }
}

/*
 * Fills the trophy screen's text fields from the player's score, the battle progress record and a
 * kill count passed in by the caller.
 */
using _Scripts.Game.Progress;
using _Scripts.Players;
using TMPro;
using UnityEngine;

namespace _Scripts.UI.Statistics
{
	/// <summary>
	/// The player's record on the trophy screen: trophies, best arena, battles and kills.
	/// </summary>
	public class TrophyDetails : MonoBehaviour
	{
		public TextMeshProUGUI Trophies;
		public TextMeshProUGUI MaxArena;
		public TextMeshProUGUI BattlesWon;
		public TextMeshProUGUI BattlesFought;
		public TextMeshProUGUI UnitsKilled;

		/// <summary>
		/// Each field is set only when this is called, so it must be called again after the values
		/// change; player, progress and its ArenaProgres must not be null.
		/// </summary>
		public void SetDetails(PlayerDetails player, BattleProgressState progress, int unitsKilled)
		{
			Trophies.text = player.Score.ToString();
			MaxArena.text = progress.ArenaProgres.MaxArenaReached.ToString();
			BattlesWon.text = progress.BattlesWon.ToString();
			BattlesFought.text = progress.BattlesFought.ToString();
			UnitsKilled.text = unitsKilled.ToString();
		}
	}
}

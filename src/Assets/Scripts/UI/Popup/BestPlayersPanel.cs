/*
 * Shows three ready-made strings (best score, most battles and most kills) by copying them
 * straight into the panel's text fields, with no formatting.
 */
using TMPro;
using UnityEngine;

namespace Assets.Scripts.UI.Popup
{
    public class BestPlayersPanel : MonoBehaviour
    {
        public TextMeshProUGUI BestScore;
        public TextMeshProUGUI MostBattles;
        public TextMeshProUGUI MostKills;

        public void SetPlayers(string best, string mostBattles, string mostKills)
        {
            BestScore.text = best;
            MostBattles.text = mostBattles;
            MostKills.text = mostKills;
        }
    }
}

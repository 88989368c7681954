/*
 * Fills an arena header from an id: it looks the arena up in the repository, then sets the icon
 * sprite, the Value of the arena's Name, and a rank label built from the raw id, so id 3 shows
 * Arena 3.
 */
using _Scripts.Game.Progress;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Sprite = UnityEngine.Sprite;

namespace Assets.Scripts.UI.Popup
{
    public class ArenaHeader : MonoBehaviour
    {
        public Image ArenaIcon;
        public TextMeshProUGUI ArenaName;
        public TextMeshProUGUI ArenaRank;
        public ArenaObjectRepository Arenas;

        public void SetArena(int id)
        {
            var arena = Arenas.GetObject(id);
            

            ArenaIcon.sprite = arena.Icon;
            ArenaName.text = arena.Name.Value;
            ArenaRank.text = $"Arena {id}";
        }
    }
}

/*
 * Shows backgrounds on one UI Image: either SetBackground overload swaps the sprite, the second
 * also tints it, and Reset restores DefaultBackground.
 */
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.UI
{
    public class GameBackgroundService : MonoBehaviour
    {
        public Sprite DefaultBackground;
        public Image Background;

        public void SetBackground(Sprite sprite)
        {
            Background.sprite = sprite;
        }

        public void SetBackground(Sprite sprite, Color color)
        {
            Background.sprite = sprite;
            Background.color=color;
        }

        /// <summary>
        /// Only the sprite is restored; a color set by the two-argument overload stays on the
        /// Image.
        /// </summary>
        public void Reset()
        {
            Background.sprite = DefaultBackground;
        }
    }
}

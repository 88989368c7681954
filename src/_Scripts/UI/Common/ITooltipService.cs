/*
 * Tooltip service that shows text or a prepared RectTransform at an origin Transform, and hides
 * it.
 */
using UnityEngine;

namespace _Scripts.UI.Common
{
    public interface ITooltipService
    {
        /// <summary>
        /// centerX defaults to false.
        /// </summary>
        void Show(string text, Transform origin, bool centerX = false);
        void Show(RectTransform tooltip, Transform origin);
        void Hide();
    }
}

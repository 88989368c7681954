/*
 * Drives a UI progress bar and its text label from an integer value and a maximum. SetFill works
 * out a fill fraction capped at 1, writes "value/max" to the label, and then sizes the filler
 * image. It either tweens the filler or sets it at once, and it uses either the RectTransform's
 * right anchor (anchored mode) or the Image fill amount. OwerideLabel flags the label as
 * overridden and writes custom text to it.
 */
using DG.Tweening;
using Nordedor.Framework.Core;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Logging;
using UnityEngine;
using UnityEngine.UI;
namespace Nordedor.Framework.Components
{
    /// <summary>
    /// T supplies the label's plain and animated count-setting behaviour.
    /// </summary>
    public abstract class FillBar<T> : MonoBehaviour where T : ITextAditionAnimation
    {
        public T _BarLabel;
        public Image _FillerImage;

        /// <summary>
        /// When true, the filler is sized through its RectTransform anchorMax.x instead of
        /// Image.fillAmount, and _AnchorBase is the lowest anchor it may shrink to.
        /// </summary>
        public bool _AnchorFill;
        [ConditionalHide("_AnchorFill")]
        public float _AnchorBase;

        public int Value;
        public void SetFill(int value, int maxValue, bool animate = false, int difference = 1)
        {
            Value = value;
            // Example: value 7 with max 5 gives 1.4, which is capped to 1, while value 3 with max
            // 5 gives 0.6.
            var fill = (float) value / maxValue > 1 ? 1 : (value / (float) maxValue);

            // In anchored mode the anchor never drops below _AnchorBase, so a zero value hides the
            // filler entirely instead of leaving a strip.
            if (value == 0 && _AnchorFill) _FillerImage.gameObject.Deactivate();
            else _FillerImage.gameObject.Activate();

            if (animate)
            {
                _BarLabel.AnimateAddCount((string.Format("{0}/{1}", value, maxValue)), difference);

                // Anchor x is floored at _AnchorBase, so a base of 0.1 and a fill of 0.05 gives
                // 0.1. Both animated paths run for 0.3 seconds.
                if (_AnchorFill)
                    _FillerImage.GetComponent<RectTransform>()
                        .DOAnchorMax(new Vector2(fill < _AnchorBase ? _AnchorBase : fill, 1), 0.3f);
                else _FillerImage.DOFillAmount(fill, 0.3f);
            }
            else
            {
                _BarLabel.SetCount((string.Format("{0}/{1}", value, maxValue)));

                if (_AnchorFill)
                    _FillerImage.GetComponent<RectTransform>().anchorMax =
                        new Vector2(fill < _AnchorBase ? _AnchorBase : fill, 1);
                else _FillerImage.fillAmount = fill;
            }
        }

        public void OwerideLabel(string label)
        {
            // The flag is set before the text is written, and T decides what it means.
            _BarLabel.Overriden = true;
            _BarLabel.SetCount(label);
        }
    }
}

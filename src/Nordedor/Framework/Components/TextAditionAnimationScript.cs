/*
 * Shows a count on a UI Text label and animates a signed delta label. The delta label moves 35
 * units up, or down for a non-positive delta, while fading in over 0.3 s. When that fade ends, the
 * main label is updated and the delta fades out over 0.7 s. Each AnimateAddCount clears Overriden,
 * and if a caller sets it before the fade-in completes, the final write to the count label is
 * skipped. SetCount writes the label at once and hides the delta label.
 */
using DG.Tweening;
using Nordedor.Framework.Core.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace Nordedor.Framework.Components
{
    public class TextAditionAnimationScript : MonoBehaviour, ITextAditionAnimation
    {
        public Text CountLabel;
        public Text AdditionCountLabel;

        /// <summary>
        /// Set this during the 0.3 s fade-in to stop the pending final write. The next
        /// AnimateAddCount resets it to false.
        /// </summary>
        public bool Overriden { get; set; }

        public void SetCount(int wins)
        {
            CountLabel.text = wins.ToString();
            // The label is hidden by passing its colour through WithAlpha(0), not by a tween, and
            // only when it is assigned.
            if (AdditionCountLabel != null)
                AdditionCountLabel.color = AdditionCountLabel.color.WithAlpha(0);
        }

        public void SetCount(string wins)
        {
            CountLabel.text = wins;
            if (AdditionCountLabel != null)
                AdditionCountLabel.color = AdditionCountLabel.color.WithAlpha(0);
        }


        public void AnimateAddCount(int score, int addition)
        {
            Overriden = false;
            if (AdditionCountLabel != null)
            {
                bool positive = addition > 0;

                // A negative delta keeps its own minus sign from ToString. Zero prints "0" and
                // moves down.
                AdditionCountLabel.text = positive ? "+ " + addition : addition.ToString();

                // The move lasts 1 s and the fade-in runs alongside it. Its completion sets the
                // total and starts a separate 0.7 s fade-out. The final zero-length move at 1 s
                // returns the label to its original place. Example: score 7 and addition -2 show
                // "-2" sinking, then the label reads "5".
                DOTween.Sequence()
                    .Append(AdditionCountLabel.transform.DOBlendableLocalMoveBy(new Vector3(0, positive ? 35 : -35f, 0), 1))
                    .Join(AdditionCountLabel.DOFade(1, 0.3f).OnComplete(() =>
                    {
                        if (!Overriden)
                        {
                            CountLabel.text = (score + addition).ToString();
                        }

                        AdditionCountLabel.DOFade(0, 0.7f);
                    }))
                    .Append(AdditionCountLabel.transform.DOBlendableLocalMoveBy(new Vector3(0, positive ? -35f : 35f, 0), 0))
                    .Play();
            }
            else
            {
                // Without a delta label, the total is written straight away.
                if (!Overriden)
                {
                    CountLabel.text = (score + addition).ToString();
                }
            }
        }

        /// <summary>
        /// This overload writes scoreText itself as the final value. The addition only feeds the
        /// animated delta label.
        /// </summary>
        public void AnimateAddCount(string scoreText, int addition)
        {
            Overriden = false;
            if (AdditionCountLabel != null)
            {
                bool positive = addition > 0;

                AdditionCountLabel.text = positive ? "+ " + addition : addition.ToString();

                DOTween.Sequence()
                    .Append(AdditionCountLabel.transform.DOBlendableLocalMoveBy(new Vector3(0, positive ? 35 : -35f, 0), 1))
                    .Join(AdditionCountLabel.DOFade(1, 0.3f).OnComplete(() =>
                    {
                        if (!Overriden)
                        {
                            CountLabel.text = scoreText;
                        }

                        AdditionCountLabel.DOFade(0, 0.7f);
                    }))
                    .Append(AdditionCountLabel.transform.DOBlendableLocalMoveBy(new Vector3(0, positive ? -35f : 35f, 0), 0))
                    .Play();
            }
            else
            {
                if (!Overriden)
                {
                    CountLabel.text = scoreText;
                }
            }
        }
    }
}

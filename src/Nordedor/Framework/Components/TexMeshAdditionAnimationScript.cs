/*
 * Shows a count on a TextMeshPro label and animates a signed delta label. The delta label moves 35
 * units up, or down for a non-positive delta, while fading in over 0.3 s. When that fade ends, the
 * main label gets its final value and the delta fades out over 0.7 s. The Overriden flag is
 * cleared at the start of each AnimateAddCount, and if a caller sets it before the fade-in ends,
 * the final write is skipped. SetCount writes the label directly and hides the delta label at
 * once.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Nordedor.Framework.Components
{
    public class TexMeshAdditionAnimationScript : MonoBehaviour, ITextAditionAnimation
    {
        public TextMeshProUGUI CountLabel;
        public TextMeshProUGUI AdditionCountLabel;

        public bool Overriden { get; set; }

        public void SetCount(int wins)
        {
            CountLabel.text = wins.ToString();
            // A fade with zero duration makes the delta label invisible immediately.
            AdditionCountLabel.DOFade(0, 0);
        }

        public void SetCount(string wins)
        {
            CountLabel.text = wins;
            AdditionCountLabel.DOFade(0, 0);
        }


        public void AnimateAddCount(int score, int addition)
        {
            Overriden = false;
            if (AdditionCountLabel != null)
            {
                bool positive = addition > 0;

                // A negative number's ToString already carries its minus sign. Zero counts as not
                // positive, so it prints "0" and the label moves down.
                AdditionCountLabel.text = positive ? "+ " + addition : addition.ToString();

                // The 1 s move runs together with the 0.3 s fade-in. The fade-in's completion
                // writes the total and starts a separate fade-out. The zero-length move appended
                // at 1 s undoes the offset, so the label ends where it started. Example: score 10
                // and addition 5 show "+ 5" rising, then the label reads "15".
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
                // With no delta label assigned, the total is written immediately.
                if (!Overriden)
                {
                    CountLabel.text = (score + addition).ToString();
                }
            }
        }

        /// <summary>
        /// This overload shows scoreText as given as the final value. The addition only drives the
        /// delta label and is not added to anything.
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

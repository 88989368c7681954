/*
 * Text counter contract with a settable Overriden flag, SetCount overloads for int or string, and
 * AnimateAddCount overloads that take the starting score as int or text.
 */
using TMPro;

namespace Nordedor.Framework.Components
{
    public interface ITextAditionAnimation
    {
        bool Overriden { get; set; }

        void SetCount(int wins);
        void SetCount(string wins);

        void AnimateAddCount(int score, int addition);
        void AnimateAddCount(string scoreText, int addition);
    }
}

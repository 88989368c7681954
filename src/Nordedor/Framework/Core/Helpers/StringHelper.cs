using System.Text.RegularExpressions;

namespace Nordedor.Framework.Core.Helpers
{
    public static class StringHelper
    {
        /// <summary>
        /// The number with its English ordinal suffix: 1st, 2nd, 3rd, 4th, 11th, 12th, 13th, 21st,
        /// 102nd.
        /// </summary>
        public static string AddOrdinal(this int number)
        {
            int lastTwo = number % 100;
            if (lastTwo < 0)
            {
                lastTwo = -lastTwo;
            }
            if (lastTwo >= 11 && lastTwo <= 13)
            {
                return number + "th";
            }
            switch (lastTwo % 10)
            {
                case 1:
                    return number + "st";
                case 2:
                    return number + "nd";
                case 3:
                    return number + "rd";
                default:
                    return number + "th";
            }
        }

        /// <summary>
        /// Removes parenthesized parts and the spaces around them, e.g. the store's
        /// "100 Gems (My Game)" becomes "100 Gems".
        /// </summary>
        public static string TrimParenthesisText(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            return Regex.Replace(text, @"\s*\([^()]*\)", "").Trim();
        }
    }
}

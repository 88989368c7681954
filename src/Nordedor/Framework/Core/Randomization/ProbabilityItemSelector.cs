/*
 * Picks one item by comparing a single Random.value draw against the running total of the
 * probabilities.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Nordedor.Framework.Core.Randomization
{
    public static class ProbabilityItemSelector
    {        
        public static ProbabilityItem<T> Select<T>(params ProbabilityItem<T>[] items)
        {
            // The sum is rounded to two places and may differ from 1 by up to 0.01; an empty array
            // sums to 0 and throws.
            if(Mathf.Abs((float)Math.Round(items.Sum(x => x.Probability), 2) - 1) > 0.01)
            {
                throw new ArgumentException("Sum of Probabilities isn`t 1");
            }

            var rnd = UnityEngine.Random.value;
            double current = 0;

            foreach (var item in items)
            {
                // Example with probabilities 0.2, 0.5 and 0.3 and a draw of 0.6: 0.6 is more than
                // 0.2, then 0.4 is at most 0.5, so the second item is chosen.
                if(rnd - current <= item.Probability)
                {
                    return item;
                }
                current += item.Probability;
            }

            // This is reached only when the total falls short of the draw, for example a sum of
            // 0.996 and a draw of 0.998; any item is then taken with equal chance.
            return items.OrderBy(x => UnityEngine.Random.value).First();
        }
    }
}

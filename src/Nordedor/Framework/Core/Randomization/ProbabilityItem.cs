/*
 * Pairs a value with the weight that ProbabilityItemSelector and Randomizer.RandomWithProbability
 * use when picking it.
 */
namespace Nordedor.Framework.Core.Randomization
{
    public class ProbabilityItem<T>
    {
        public T Value { get; set; }
        public double Probability { get; set; }

        public ProbabilityItem(T value, double probability)
        {
            Value = value;
            Probability = probability;
        }
    }
}

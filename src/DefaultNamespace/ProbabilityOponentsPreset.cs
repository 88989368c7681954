/*
 * Serializable pairs that attach an integer Probability to an army preset or a spellbook preset.
 */
using System;

namespace DefaultNamespace
{
    [Serializable]
    public class ProbabilityOponentArmyPreset
    {
        public OponentArmyPreset Preset;
        public int Probability;
        
    }
    
    [Serializable]
    public class ProbabilityOponentSpellbookPreset
    {
        public OponentSpellbookPreset Preset;
        public int Probability;
        
    }
}

/*
 * Defines serializable opponent presets tied to score ranges. RankOponentsPreset tests a score
 * against an inclusive range and picks an army or a spellbook from weighted lists. When the
 * weights sum to 100, give or take 1, they act as percentages for ProbabilityItemSelector;
 * otherwise SelectRandom picks from the presets. ScoreOponentsPreset pairs a score range with a
 * list of army presets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Randomization;
using Nordedor.Framework.Core.Utilities;
using Nordedor.Framework.Essentials.Stores;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

namespace DefaultNamespace
{
    [Serializable]
    public class RankOponentsPreset
    {
        public int ScoreFrom;
        public int ScroreTo;

        public int ArmyScoreMin;
        public int ArmyScoreMax;

        public HeroColection Heroes;
        [OneRowEditor("Preset", "Probability")]
        public List<ProbabilityOponentSpellbookPreset> Spellbooks;
        [OneRowEditor("Preset", "Probability")]
        public List<ProbabilityOponentArmyPreset> Armys;

        public bool InRange(int score)
        {
            // Both bounds are inclusive: ScoreFrom 100 and ScroreTo 200 accept scores of 100 and
            // 200.
            return score >= ScoreFrom && score <= ScroreTo;
        }

        public OponentArmyPreset GetArmy()
        {
            // Weights 50, 30 and 20 sum to 100 and become 0.5, 0.3 and 0.2. Weights 50 and 30 sum
            // to 80, so the pick falls back to SelectRandom.
            if (Math.Abs(Armys.Sum(x => x.Probability) - 100) <= 1)
            {
                return ProbabilityItemSelector.Select(Armys.Select(x => new ProbabilityItem<OponentArmyPreset>(x.Preset, x.Probability / 100f)).ToArray()).Value;
            }
            else
            {
                return Armys.Select(x => x.Preset).ToList().SelectRandom();
            }
        }
        public OponentSpellbookPreset GetSpellBook()
        {
            // Same selection rule as GetArmy, applied to the spellbook list.
            if (Math.Abs(Spellbooks.Sum(x => x.Probability) - 100) <= 1)
            {
                return ProbabilityItemSelector.Select(Spellbooks.Select(x => new ProbabilityItem<OponentSpellbookPreset>(x.Preset, x.Probability / 100f)).ToArray()).Value;
            }
            else
            {
                return Spellbooks.Select(x => x.Preset).ToList().SelectRandom();
            }
        }
    }

    [Serializable]
    public class ScoreOponentsPreset
    {
        public int ScoreFrom;
        public int ScoreTo;
        [BetterList]
        public List<OponentArmyPreset> Heroes;
    }
}

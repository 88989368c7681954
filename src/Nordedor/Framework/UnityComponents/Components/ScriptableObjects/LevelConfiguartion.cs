/*
 * Turns a per-level table into cumulative experience thresholds and level rewards. Entry i
 * describes level i+1. The experience needed to reach a level is the sum of LevelCap over levels 2
 * up to that level, with levels 0 and 1 at zero and levels past the table repeating the last
 * entry's cap. Rewards use the same indexing, and a score converts to experience at one point per
 * 100.
 */
using System.Linq;
using Nordedor.Framework.Shop;
using Nordedor.Framework.UnityComponents.Components.ScriptableObjects.SerializedModels;
using UnityEngine;

namespace Nordedor.Framework.UnityComponents.Components.ScriptableObjects
{
    [CreateAssetMenu(fileName = "LevelsConfiguration", menuName = "Levels/LevelsConfiguration")]
    public class LevelConfiguartion : ScriptableObject
    {
        public LevelXPDefintion[] Levels;
        
        public float GetNextLevelExperience(int level)
        {
            return GetRecursiveExperience(level + 1);
        }
        
        public float GetLevelExperience(int level)
        {
            return GetRecursiveExperience(level);
        }

        public Vector2 GetLevelXPRange(int level)
        {
            return new Vector2(GetLevelExperience(level), GetNextLevelExperience(level));
        }

        /// <summary>
        /// With caps [_, 100, 150], level 2 needs 100, level 3 needs 250, and level 4 needs 400
        /// because the last cap repeats, so GetLevelXPRange(2) is (100, 250). The recursion ends
        /// only at 1 or 0, so level must be non-negative.
        /// </summary>
        private float GetRecursiveExperience(int level)
        {
            if (level == 1 || level == 0)
            {
                return GetLevelTresholdExperince(level);
            }
            
            return GetLevelTresholdExperince(level) + GetRecursiveExperience(level - 1);
        }

        private float GetLevelTresholdExperince(int level)
        {
            if (level <= 1)
            {
                return 0;
            }
            
            if (level - 1 >= Levels.Length)
            {
                return Levels.Last().LevelCap;
            }

            return Levels[level - 1].LevelCap;
        }

        public InGameRewards GetLevelReward(int level)
        {
            // Levels below 1 get an empty reward set, and levels past the table reuse the last
            // entry's rewards.
            if (level < 1)
            {
                return new InGameRewards();
            }
            
            if (level - 1 >= Levels.Length)
            {
                return new InGameRewards(Levels.Last().Rewards);
            }
            return new InGameRewards(Levels[level - 1].Rewards);
        }

        public float GetScoreExperience(float score)
        {
            // Score divided by 100 and rounded to the nearest integer, with halves going to even:
            // 250 gives 2 and 350 gives 4.
            return Mathf.RoundToInt(score / 100);
        }
    }
}

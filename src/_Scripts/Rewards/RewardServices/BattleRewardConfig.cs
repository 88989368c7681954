/*
 * Builds the rewards for a finished battle. GetRewards takes the result with PlayerNumber 0 as the
 * player and the first other result as the opponent, then returns a hero experience entry and a
 * score entry. Players below arena rank 1 get small fixed or random amounts. Everyone else gets
 * values that GetHeroXp and GetScore derive from army scores and the win flag.
 */
using System.Collections.Generic;
using System.Linq;
using _Scripts.Game.Progress;
using Nordedor.Framework.Currencies.ScriptableObjects;
using Nordedor.Framework.Shop;
using UnityEngine;

namespace _Scripts.Rewards.RewardServices
{

    /// <summary>
    /// A config file for battle rewards
    /// </summary>
    /// <seealso cref="UnityEngine.ScriptableObject" />
    [CreateAssetMenu(menuName = "Heroes/Rewards/Battle rewards")]
    public class BattleRewardConfig : ScriptableObject
    {
        /// <summary>
        /// The experience
        /// </summary>
        public InGameCurrencyType Experience;
        /// <summary>
        /// The hero experience
        /// </summary>
        public InGameCurrencyType HeroExperience;
        /// <summary>
        /// The score
        /// </summary>
        public InGameCurrencyType Score;

        /// <summary>
        /// Gets the rewards.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <param name="progress">The progress.</param>
        /// <returns></returns>
        public InGameRewards GetRewards(_Scripts.Game.GameResult result, BattleProgress progress)
        {
            // First throws if no result has PlayerNumber 0, and the next line throws if no result
            // has any other number.
            var player = result.Result.First(x => x.Player.PlayerNumber == 0);
            var opponent = result.Result.First(x => x.Player.PlayerNumber != 0);

            // Rank 0 or lower takes this path; rank 1 and above use the army-score formulas below.
            if (progress.Progress.ArenaProgres.ArenaRank < 1)
            {
                return new InGameRewards()
                {
                    Rewards = new List<InGameReward>
                    {
                        new InGameReward()
                        {
                            // The integer Random.Range excludes its upper bound, so a win gives 1
                            // or 2 and a loss always gives 0. Score is 30 on a win and 0 on a
                            // loss.
                            Type = HeroExperience,
                            Value = player.Win?UnityEngine.Random.Range(1,3):UnityEngine.Random.Range(0,1)
                        },
                        new InGameReward()
                        {
                            Type = Score,
                            Value = player.Win?30:0
                        },
                    }
                };
            }

            return new InGameRewards()
            {
                Rewards = new List<InGameReward>
                {
                    new InGameReward()
                    {
                        Type = HeroExperience,
                        Value = GetHeroXp(player,opponent,progress)
                    },
                    new InGameReward()
                    {
                        Type = Score,
                        Value = GetScore(player,opponent, progress)
                    },
                }
            };

        }

        /// <summary>
        /// Gets the hero xp.
        /// </summary>
        /// <param name="playerResult">The player result.</param>
        /// <param name="oponentresult">The oponentresult.</param>
        /// <param name="progress">The progress.</param>
        /// <returns></returns>
        private static int GetHeroXp(_Scripts.Game.PlayerResult playerResult, _Scripts.Game.PlayerResult oponentresult,
            BattleProgress progress)
        {
            if (playerResult.Win)
            {
                // A win gives the opponent's army score divided by 100 and rounded. For example,
                // 2460 gives 24.6, which rounds to 25. A loss divides by 1000 instead, so 2460
                // gives 2.
                return Mathf.RoundToInt(oponentresult.PlayerArmyScore / 100f);
            }

            return Mathf.RoundToInt(oponentresult.PlayerArmyScore / 1000f);
        }

        /// <summary>
        /// Gets the score.
        /// </summary>
        /// <param name="playerResult">The player result.</param>
        /// <param name="oponentresult">The oponentresult.</param>
        /// <param name="progress">The progress.</param>
        /// <returns></returns>
        private static int GetScore(_Scripts.Game.PlayerResult playerResult, _Scripts.Game.PlayerResult oponentresult,
            BattleProgress progress)
        {
            if (playerResult.Win)
            {
                // The base is 30 on a win. A strictly stronger army subtracts 5 and a weaker or
                // equal one adds 5. For example, 1500 against 1200 gives 25, and 900 against 1200
                // gives 35.
                return 30 + (playerResult.PlayerArmyScore > oponentresult.PlayerArmyScore ? -5 : 5);
            }

            // The base is -30 on a loss, so a stronger army gives -35 and a weaker or equal one
            // gives -25.
            return -30 + (playerResult.PlayerArmyScore > oponentresult.PlayerArmyScore ? -5 : 5);
        }
    }
}

/*
 * Goal asset that carries its reward setup: a MergedReward set, a double-rewards flag and an
 * optional reward sprite.
 */
using _Scripts.Rewards;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Goals;
using NordeDor.Framework.MetaRewards.Scripts;
using UnityEngine;

namespace _Scripts.Game.Goals
{
    [CreateAssetMenu(menuName = "Heroes/Goals/HeroesGoal", fileName = nameof(HeroesGoal))]
    [UniqueId]
    public class HeroesGoal : Goal
    {
        public bool CanDoubleRewards;
        public bool OvverideRewardGraphic = false;
        [ConditionalHide("OvverideRewardGraphic")]
        public Sprite RewardGraphic;
        /// <summary>
        /// HeroesMultipleGoalsSystem passes this to ChestRewards to list the possible reward types.
        /// </summary>
        public MergedReward Rewards;
    }
}

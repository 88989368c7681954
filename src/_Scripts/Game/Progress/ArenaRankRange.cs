/*
 * One rank's score band, from RangeFrom to RangeTo.
 */
using System;
using _Scripts.Events;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Shop;
using NordeDor.Framework.MetaRewards.Scripts;
using UnityEngine;
using UnityEngine.Serialization;

namespace _Scripts.Game.Progress
{
    [Serializable]
    public class ArenaRankRange
    {
        public int Rank;
        public float RangeFrom;
        public float RangeTo;

        /// <summary>
        /// Both bounds are inclusive; ProcessArenaMove instead promotes as soon as Score reaches
        /// RangeTo.
        /// </summary>
        public bool IsInRange(int number)
        {
            return number >= RangeFrom && number <= RangeTo;
        }
        
    }
}

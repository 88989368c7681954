/*
 * Serializable table row that pairs a level's experience cap with the rewards granted for that
 * level.
 */
using System;
using Nordedor.Framework.Currencies.ScriptableObjects;
using UnityEngine;

namespace Nordedor.Framework.UnityComponents.Components.ScriptableObjects.SerializedModels
{
    [Serializable]
    public class LevelXPDefintion
    {
        public float LevelCap;

        public InGameReward[] Rewards;
    }
}

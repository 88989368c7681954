/*
 * Asset that plays a rewarded video and reports through a callback whether it finished.
 */
using System;
using UnityEngine;

namespace Nordedor.Framework.Shop.ScriptableObjects.BuyActions
{
    public abstract class RewardedVideoAction : ScriptableObject
    {
        public abstract bool RunVideo(Action<bool> videoFinished);
    }
}

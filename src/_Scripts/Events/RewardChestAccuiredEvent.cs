/*
 * Event asset whose payload is the framework RewardChest, named by its fully qualified type.
 */
using Nordedor.Framework.GameEvents.ScriptableObjects;
using UnityEngine;

namespace _Scripts.Events
{
    [CreateAssetMenu(menuName = "Game Events/RewardChestAccuiredEvent")]
    public class RewardChestAccuiredEvent : GameEvent<RewardChestAccuiredEvent, Nordedor.Framework.MetaRewards.RewardChest.RewardChest> {

    }
}

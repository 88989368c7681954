/*
 * Visual marking calls for a unit across selection, combat and death; the attacking and defending
 * marks take the opposing MonoBehaviour, and UnMark clears them.
 */
using UnityEngine;

namespace External_Assets.TBS_Framework.Scripts.Core
{
    public interface IMarkableUnit
    {
        void MarkAsFriendly();
        void MarkAsSelected();
        void MarkAsFinished();
        void MarkAsReachableEnemy();
        void MarkAsAttacking(MonoBehaviour other);
        void MarkAsDefending(MonoBehaviour other);
        void MarkAsDestroyed();
        void MarkAsPassed();
        void UnMark();
    }
}

/*
 * Asset base for a goal's reward, linked to its goal through _GoalId.
 */
using UnityEngine;

namespace Nordedor.Framework.Goals
{
    public class GoalRewards : ScriptableObject
    {
        [HideInInspector]
        public int _GoalId;
    }
}

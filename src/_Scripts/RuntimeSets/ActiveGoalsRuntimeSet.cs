/*
 * A runtime set that holds HeroesGoal instances.
 */
using Nordedor.Framework.GameEvents.ScriptableObjects;
using UnityEngine;

namespace _Scripts.RuntimeSets
{
    public class ActiveGoalsRuntimeSet : RuntimeSet<Game.Goals.HeroesGoal>
    {
        
    }
}

/*
 * Mutable progress record for one goal, matched by Id. Goal assets update it, and both managers
 * persist it field by field.
 */
namespace Nordedor.Framework.Goals
{
    public class GoalDynamicValue
    {
        public int Id;
        [UnityEngine.HideInInspector]
        public bool _initialised;
        [UnityEngine.HideInInspector]
        public int _baseValue;

        public int Value;
        //Toggle this if goal is finished
        public bool IsFinished;
        public bool IsClaimed;
    }
}

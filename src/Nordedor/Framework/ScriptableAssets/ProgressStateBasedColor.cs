/*
 * Picks one of three inspector colors for an ItemProgressState; GetGraphic returns a Color despite
 * its name.
 */
using Assets.Nordedor.Framework.UnityComponents.Enums;
using UnityEngine;

namespace Nordedor.Framework.ScriptableAssets
{
    [CreateAssetMenu(fileName = "ProgressStateBasedColor", menuName = "State Based/Progress/Color")]
    public class ProgressStateBasedColor : ScriptableObject
    {
        public Color _Unlocked;
        public Color _Locked;
        public Color _Completed;


        public Color GetGraphic(ItemProgressState progressState)
        {
            switch (progressState)
            {
                case ItemProgressState.Completed:
                    return _Completed;
                case ItemProgressState.Unlocked:
                    return _Unlocked;
                case ItemProgressState.Locked:
                    return _Locked;
                // Any value outside Completed, Unlocked and Locked, such as one cast from an
                // unlisted integer, is treated as unlocked.
                default:
                    return _Unlocked;
            }
        }
    }
}

/*
 * Picks one of three inspector sprites for an ItemProgressState, in the same way as the color
 * variant; an unset slot returns null.
 */
using Assets.Nordedor.Framework.UnityComponents.Enums;
using UnityEngine;

namespace Nordedor.Framework.ScriptableAssets
{
    [CreateAssetMenu(fileName = "ProgressStateBasedGraphic", menuName = "State Based/Progress/Graphic")]
    public class ProgressStateBasedGraphic : ScriptableObject
    {
        public Sprite _Unlocked;
        public Sprite _Locked;
        public Sprite _Completed;

        
        public Sprite GetGraphic(ItemProgressState progressState)
        {
            switch (progressState)
            {
                case ItemProgressState.Completed:
                    return _Completed;
                case ItemProgressState.Unlocked:
                    return _Unlocked;
                case ItemProgressState.Locked:
                    return _Locked;
                // Any other enum value, e.g. one cast from an unlisted integer, gets the unlocked
                // sprite.
                default:
                    return _Unlocked;
            }
        }
    }
}

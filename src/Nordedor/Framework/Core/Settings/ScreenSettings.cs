/*
 * An asset holding a screen width and height, created from the Project/Setings menu.
 */
using UnityEngine;

namespace Nordedor.Framework.Core.Settings
{
    [CreateAssetMenu(menuName = "Project/Setings", fileName = "ScreenSettings")]
    public class ScreenSettings : ScriptableObject
    {
        public int ScreenHeight;
        public int ScreenWidth;
    }
}

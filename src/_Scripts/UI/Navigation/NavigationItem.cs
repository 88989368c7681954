/*
 * Inspector entry pairing a navigation button with a ScreenView subclass to open and an unlock
 * flag that controls whether the button is shown.
 */
using System;
using Nordedor.Framework.Core.ClassTypeReference;
using Nordedor.Framework.ScreenManager;
using UnityEngine.UI;

namespace _Scripts.UI.Navigation
{
    [Serializable]
    public class NavigationItem
    {
        public Button Button;
        [ClassExtends(typeof(ScreenView))]
        public ClassTypeReference Screen;
        public bool Unlocked = true;
    }
}

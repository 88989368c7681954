using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Nordedor.Framework.UnityComponents.UI.FlexibleUI.ScriptableObjects
{
    /// <summary>
    /// The skins of a flexible UI, one per button type.
    /// </summary>
    [CreateAssetMenu(menuName = "Flexible UI/Flexible UI Data")]
    public class FlexibleUIData : ScriptableObject
    {
        public List<FlexibleUIButtonSkin> _ButtonSkins = new List<FlexibleUIButtonSkin>();

        /// <summary>
        /// Null when no skin is given for the type.
        /// </summary>
        public FlexibleUIButtonSkin GetButtonSkin(ButtonType type)
        {
            return _ButtonSkins.FirstOrDefault(x => x._Type == type);
        }
    }
}

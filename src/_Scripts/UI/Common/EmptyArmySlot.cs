/*
 * Placeholder for an empty army position that records its index and can show a lock image through
 * Locked.
 */
using Nordedor.Framework.Core.Extensions;
using UnityEngine.UI;

namespace _Scripts.UI.Common
{
    public class EmptyArmySlot : UnityEngine.MonoBehaviour
    {
        public int Index;
        public Image LockedImage;

        public void Locked()
        { 
           this.LockedImage.gameObject.Activate();
        }
    }
}

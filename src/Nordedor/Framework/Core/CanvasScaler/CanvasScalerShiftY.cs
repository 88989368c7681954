using UnityEngine;
using UnityEngine.UI;

namespace Nordedor.Framework.Core.CanvasScaler
{
    /// <summary>
    /// Extended scaler for widespreaded devices - devices which is canvas shifted from center
    /// </summary>
    [RequireComponent(typeof(UnityEngine.UI.CanvasScaler))]
    public class CanvasScalerShiftY : MonoBehaviour
    {
        /// <summary>
        /// When shifting canvas from center, need to specify constant shift,
        /// for devices that shifting from center with device aspect ratio.
        /// </summary>
        public float
         _ShiftYBottom; // 800

        /// <summary>
        /// Overwritten by Refresh with the last computed factor.
        /// </summary>
        public float
         _ScaleFactor;

        /// <summary>
        /// Items that should be scalled.
        /// </summary>
        public GameObject[] _ScrollItems;

        private UnityEngine.UI.CanvasScaler _CanvasScaler;

        /// <summary>
        /// Read once in Awake; Refresh keeps using it after the screen is resized.
        /// </summary>
        public int m_Height;

        void Awake()
        {
            _CanvasScaler = GetComponent<UnityEngine.UI.CanvasScaler>();

            m_Height = Screen.height;
        }

        public void Refresh()
        {
            if (_CanvasScaler)
            {
                for (int i = 0; i < _ScrollItems.Length; i++)
                {
                    GameObject item = _ScrollItems[i];

                    // e.g. height 960 with shift 480 gives factor 0.5, which is also the item
                    // scale.
                    float factor = (m_Height - _ShiftYBottom) / m_Height;
                    _ScaleFactor = factor;

                    // Above 480 pixels the offset shrinks by 480 over the height: height 960,
                    // shift 480 gives y 120; otherwise y is half the shift.
                    if (m_Height > 480)
                    {
                        float levelDouble = 480f / m_Height;

                        item.transform.localPosition = new Vector3(0, _ShiftYBottom * 0.5f * levelDouble, item.transform.localPosition.z);
                    }
                    else
                    {
                        item.transform.localPosition = new Vector3(0, _ShiftYBottom * 0.5f, item.transform.localPosition.z);
                    }

                    item.transform.localScale = new Vector3(factor, factor, item.transform.localScale.z);
                }
            }
        }
    }

}

using UnityEngine;
using UnityEngine.UI;

namespace Nordedor.Framework.Core.CanvasScaler
{
    /// <summary>
    /// Extended canvas scaler for custom sizes. UI is scalled from center.
    /// </summary>
    [RequireComponent(typeof(UnityEngine.UI.CanvasScaler))]
    public class CanvasScalerAdvanced : MonoBehaviour
    {
        /// <summary>
        /// Canvas height for example 
        /// 800 in iPad, controls are in center but game is for iPad 800pixel height displayed
        /// </summary>
        public float _ShiftYBottom; //800

        /// <summary>
        /// Objects that will be scalled
        /// </summary>
        public GameObject[] _ScrollItems;

        private UnityEngine.UI.CanvasScaler _CanvasScaler;
        private int m_Height;

        /// <summary>
        /// Screen height is read once; Refresh keeps using it after the screen is resized.
        /// </summary>
        void Awake()
        {
            _CanvasScaler = GetComponent<UnityEngine.UI.CanvasScaler>();
            m_Height = Screen.height;
        }

        public void Refresh()
        {
            // Does nothing until Awake has found the CanvasScaler.
            if (_CanvasScaler)
            {
                for (int i = 0; i < _ScrollItems.Length; i++)
                {
                    GameObject item = _ScrollItems[i];
                    // Part of the height above the bottom shift, e.g. height 1600 with shift 800
                    // gives factor 0.5.
                    float factor = (m_Height - _ShiftYBottom) / m_Height;

                    // Above 800 pixels the offset is scaled by factor too: height 1600, shift 800
                    // gives y 200; otherwise y is half the shift.
                    if (m_Height > 800)
                    {
                        item.transform.localPosition = new Vector3(0, _ShiftYBottom * factor * 0.5f, item.transform.localPosition.z);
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

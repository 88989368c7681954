/*
 * When Enabled, multiplies the local scale once at Start, axis by axis, by the value from
 * ScreenSizeHelper.GetCanvasScale. Later changes to that value are not picked up.
 */
using UnityEngine;

using Nordedor.Framework.Core.Helpers;

namespace Nordedor.Framework.Core.CanvasScaler
{
    public class ScaleCustomByCanvas : MonoBehaviour
    {

        public bool Enabled = true;


        void Start()
        {
            if (Enabled)
            {
                var scale = ScreenSizeHelper.GetCanvasScale();
                transform.localScale = new Vector3(transform.localScale.x * scale.x,
                                                    transform.localScale.y * scale.y,
                                                    transform.localScale.z * scale.z);

            }
        }
    }

}

/*
 * Each frame, this undoes the uneven stretch applied by CanvasScalerCustom by shrinking the axis
 * with the larger canvas scale. Example: canvas scales 2 and 1.5 give a local scale of (0.75, 1).
 * When disabled, the local scale resets to 1 on both axes and z becomes 0.
 */
using UnityEngine;

using Nordedor.Framework.Core.CanvasScaler;

namespace Nordedor.Framework.Core.CanvasScaler
{
    public class ScaleConstantRatio : MonoBehaviour
    {

        public bool Enabled = true;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            float scaleX = CanvasScalerCustom.Instance._CanvasScaleX;
            float scaleY = CanvasScalerCustom.Instance._CanvasScaleY;

            if (Enabled)
            {
                if (scaleX > scaleY)
                {
                    float val = scaleY / scaleX;

                    transform.localScale = new Vector3(val, 1f);
                }
                else
                {
                    float val = scaleX / scaleY;

                    transform.localScale = new Vector3(1f, val);
                }
            }
            else
            {
                transform.localScale = new Vector3(1, 1);
            }
        }
    }

}

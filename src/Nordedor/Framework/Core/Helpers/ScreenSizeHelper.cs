/*
 * Converts screen sizes to density-independent units against a 160 dpi baseline, maps Screen.dpi
 * to a pixel-ratio bucket, and exposes the canvas scale.
 */
using Nordedor.Framework.Core.CanvasScaler;
using UnityEngine;

namespace Nordedor.Framework.Core.Helpers
{
    public static class ScreenSizeHelper
    {
        /// <summary>
        /// Divides the screen width in pixels by dpi/160, then scales by
        /// width/screenWidhtReference. For example, 1080 px at 320 dpi with 50 of 100 gives 1080 /
        /// 2 * 0.5 = 270.
        /// </summary>
        public static float GetDPIWitdth(float width, float screenWidhtReference)
        {
            var multiplaer = width/screenWidhtReference;
            return Screen.width/(GetDpi()/160.0f)*multiplaer;
        }

        public static float GetDPIHeight(float height, float screenHeightReference)
        {
            var multiplaer = height/screenHeightReference;

            return Screen.height/(GetDpi()/160.0f)*multiplaer;
        }

        private static float GetDpi()
        {
            return Screen.dpi;
        }

        /// <summary>
        /// Each band excludes its lower bound and includes its upper one, so 320 dpi gives 1.5 and
        /// 400 dpi gives 2. At 120 dpi or less the default of 1.0 is kept.
        /// </summary>
        public static double GetDevicePixelRatio()
        {
            double pixelRatio = 1.0;

            if (GetDpi() > 120 && GetDpi() <= 160)
            {
                pixelRatio = 0.75f;
            }

            if (GetDpi() > 160 && GetDpi() <= 240)
            {
                pixelRatio = 1.0f;
            }

            if (GetDpi() > 240 && GetDpi() <= 320)
            {
                pixelRatio = 1.5f;
            }

            if (GetDpi() > 320 && GetDpi() <= 480)
            {
                pixelRatio = 2;
            }

            if (GetDpi() > 480 && GetDpi() <= 640)
            {
                pixelRatio = 3;
            }

            if (GetDpi() > 640)
            {
                pixelRatio = 4;
            }

            return pixelRatio;
        }
        
        /// <summary>
        /// Falls back to Vector3.one while CanvasScalerCustom._CanvasScale is null.
        /// </summary>
        public static Vector3 GetCanvasScale() => CanvasScalerCustom._CanvasScale ?? Vector3.one;
    }

    /*

		            120 — 160 dpi: ldpi — low (~0.75)

		            160 — 240 dpi: mdpi — medium (~1.0; This is the baseline density.)

		            240 — 320 dpi: hdpi — high (~1.5)

		            320 — 480 dpi: xhdpi — extra-high (~2.0)

		            480 — 640 dpi: xxhdpi — extra-extra-high (~3.0)

		            640 — 960 dpi: xxxhdpi — extra-extra-extra-high (~4.0)
		             */
}

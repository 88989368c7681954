using UnityEngine;

namespace Nordedor.Framework.Core.Helpers
{
    public static class ScreenshotHelper
    {
        /// <summary>
        /// Renders Camera.main, which must exist, into a texture widthSize pixels wide with height
        /// scaled by screen aspect. A width of 75 on a 1080x1920 screen gives 133 high.
        /// </summary>
        public static Sprite TakeScreenshot(int widthSize = 75, int blurRadius = 2, int blurIterations = 2)
        {
            var size = (float)Screen.height / (float)Screen.width;

            var width = widthSize;
            var height = (int)(width * size);

            var renderTexture = new RenderTexture(width, height, 24, RenderTextureFormat.Default);
            Camera.main.targetTexture = renderTexture;
            Camera.main.Render();

            // Copy your texture ref to the render texture
            RenderTexture.active = renderTexture;

            var texture2D = new Texture2D(width, height, TextureFormat.RGB24, false);

            // Reads rectangle content from active render texture into texture2D
            texture2D.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            // Apply all SetPixel calls
            texture2D.Apply();

            // Blur image
            var blurImage = new LinearBlur();
            texture2D = blurImage.Blur(texture2D, blurRadius, blurIterations);

            // Reset shit back to normal
            RenderTexture.active = null;
            // Clearing the target lets the camera render to the screen again.
            Camera.main.targetTexture = null;
            RenderTexture.active = null;
            
            Object.Destroy(renderTexture);
            blurImage.Dispose();

            return Sprite.Create(texture2D, new Rect(0f, 0f, width, height), new Vector2(0.5f, 0.5f));
        }
    }

}

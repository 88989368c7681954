using System;
using UnityEngine;

namespace Nordedor.Framework.Core.Helpers
{
    /// <summary>
    /// Box blur of a texture's pixels: each iteration averages every pixel with its neighbours
    /// within radius, first along rows, then along columns.
    /// </summary>
    public class LinearBlur : IDisposable
    {
        private Color[] buffer;

        /// <summary>
        /// Blurs image in place and returns it (applied).
        /// </summary>
        public Texture2D Blur(Texture2D image, int radius, int iterations)
        {
            int width = image.width;
            int height = image.height;
            Color[] pixels = image.GetPixels();
            if (buffer == null || buffer.Length != pixels.Length)
            {
                buffer = new Color[pixels.Length];
            }

            for (int i = 0; i < iterations && radius > 0; i++)
            {
                BlurPass(pixels, buffer, width, height, radius, 1, 0);
                BlurPass(buffer, pixels, width, height, radius, 0, 1);
            }

            image.SetPixels(pixels);
            image.Apply();
            return image;
        }

        // Averages along one axis (dx, dy) = (1, 0) rows or (0, 1) columns; edges use the pixels
        // that exist.
        private static void BlurPass(Color[] source, Color[] target, int width, int height, int radius, int dx, int dy)
        {
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    float r = 0f, g = 0f, b = 0f, a = 0f;
                    int count = 0;
                    for (int k = -radius; k <= radius; k++)
                    {
                        int sx = x + k * dx;
                        int sy = y + k * dy;
                        if (sx < 0 || sy < 0 || sx >= width || sy >= height)
                        {
                            continue;
                        }
                        Color c = source[sy * width + sx];
                        r += c.r;
                        g += c.g;
                        b += c.b;
                        a += c.a;
                        count++;
                    }
                    target[y * width + x] = new Color(r / count, g / count, b / count, a / count);
                }
            }
        }

        public void Dispose()
        {
            buffer = null;
        }
    }
}

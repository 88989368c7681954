using UnityEngine;
using UnityEngine.UI;

namespace Nordedor.Framework.Core.Extensions
{
    /// <summary>
    /// Small helpers on images, colours and vectors.
    /// </summary>
    public static class GraphicExtensions
    {
        /// <summary>
        /// Copies how source looks (sprite, colour, material, image type, aspect, raycast target)
        /// onto target; the rect is left alone.
        /// </summary>
        public static void CopyFrom(this Image target, Image source)
        {
            target.sprite = source.sprite;
            target.color = source.color;
            target.material = source.material;
            target.type = source.type;
            target.preserveAspect = source.preserveAspect;
            target.raycastTarget = source.raycastTarget;
        }

        /// <summary>
        /// The same colour with another alpha.
        /// </summary>
        public static Color WithAlpha(this Color color, float alpha)
        {
            return new Color(color.r, color.g, color.b, alpha);
        }

        /// <summary>
        /// The x component rounded to an int (vectors that hold whole numbers, like ranges and
        /// grid coordinates).
        /// </summary>
        public static int X(this Vector2 vector)
        {
            return Mathf.RoundToInt(vector.x);
        }

        /// <summary>
        /// The y component rounded to an int.
        /// </summary>
        public static int Y(this Vector2 vector)
        {
            return Mathf.RoundToInt(vector.y);
        }
    }
}

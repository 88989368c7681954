/*
 * Static helpers that tell whether a sprite shown by a SpriteRenderer or a UI Image covers only
 * part of its texture, and that convert the sprite's pixel rectangle into normalized UV
 * coordinates within that texture. The UV result comes either as a Rect or as a Vector4 packed x,
 * y, width, height, and the Vector4 overloads simply wrap the Rect ones. The RawImage overloads
 * report no sub-texture and the full 0..1 UV range.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Nordedor.Framework.Components.DORDELIX
{
    public class TextureHelper
    {
        /// <summary>
        /// Counts every descendant, not just direct children, by adding one per child plus that
        /// child's own recursive count, and logs each child along the way. A root with two children
        /// that each have one child gives 4.
        /// </summary>
        public static int CountChildren(Transform a)
        {
            int result = 0;
            foreach (Transform child in a)
            {
                Debug.Log("Child: " + child);
                result++;
                result += CountChildren(child);
            }

            return result;
        }

        public static bool IsSubTexture(SpriteRenderer sp)
        {
            if (null == sp.sprite) return false;

            Rect textureRect = sp.sprite.rect;
            Texture2D texture = sp.sprite.texture;

            // A sprite counts as a sub-texture when it is packed or when its rect differs from the
            // texture size in either dimension; a null texture gives false.
            return null != texture && (sp.sprite.packed || (textureRect.width != texture.width || textureRect.height != texture.height));
        }
        public static bool IsSubTexture(RawImage image)
        {
            return false;
        }

        public static bool IsSubTexture(Image image)
        {
            if (null != image && null != image.sprite)
            {
                Rect textureRect = image.sprite.rect;
                Texture2D texture = image.sprite.texture;

                return null != texture && (image.sprite.packed || (textureRect.width != texture.width || textureRect.height != texture.height));
            }

            return false;
        }
        
        
        public static Vector4 GetUvInAtlasVector4(RawImage rawImage)
        {
            return new Vector4(0, 0, 1, 1);
        }
        
        public static Vector4 GetUvInAtlasVector4(SpriteRenderer spriteRenderer)
        {
            Rect r = GetUVInAtlas(spriteRenderer);
            return new Vector4(r.x, r.y, r.width, r.height);
        }
        public static Vector4 GetUvInAtlasVector4(Image image)
        {
            Rect r = GetUVInAtlas(image);
            return new Vector4(r.x, r.y, r.width, r.height);
        }

        public static Rect GetUVInAtlas(SpriteRenderer spriteRenderer)
        {
            // Each pixel coordinate is divided by the texture size. A 32x32 sprite at (64,128) in
            // a 256x256 texture yields (0.25, 0.5, 0.125, 0.125).
            Rect r = spriteRenderer.sprite.textureRect;
            r.x = r.x / spriteRenderer.sprite.texture.width;
            r.width = r.width / spriteRenderer.sprite.texture.width;
            r.y = r.y / spriteRenderer.sprite.texture.height;
            r.height = r.height / spriteRenderer.sprite.texture.height;

            return r;
        }
        
        public static Rect GetUVInAtlas(Image image)
        {
            Rect r = image.sprite.textureRect;
            r.x = r.x / image.sprite.texture.width;
            r.width = r.width / image.sprite.texture.width;
            r.y = r.y / image.sprite.texture.height;
            r.height = r.height / image.sprite.texture.height;

            return r;
        }
        
    }
}

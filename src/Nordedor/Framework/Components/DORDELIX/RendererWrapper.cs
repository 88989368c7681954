/*
 * Wraps whichever of a SpriteRenderer, a UI Image or a RawImage sits on a game object, so callers
 * can read and set sprite, color, alpha, material and texture data without knowing which one it
 * is. SetGameObject must run first. Every other method checks the fields in the fixed order
 * SpriteRenderer, Image, RawImage and acts on the first one present. With no renderer found,
 * getters return neutral defaults and setters do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Nordedor.Framework.Components.DORDELIX
{
    public class RendererWrapper
    {
        private Image m_Image;
        private SpriteRenderer m_SpriteRenderer;
        private RawImage m_RawImage;

        /// <summary>
        /// Fields already filled are kept across calls. A found SpriteRenderer stops the Image and
        /// RawImage lookups, and RawImage is only looked up when neither of the others is present.
        /// </summary>
        public void SetGameObject(GameObject gameObject)
        {
            if (m_SpriteRenderer == null) m_SpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
            if (m_SpriteRenderer == null) m_Image = gameObject.GetComponent<Image>();
            if (m_SpriteRenderer == null && m_Image == null) m_RawImage = gameObject.GetComponent<RawImage>();
        }

        public bool IsSubtexture()
        {
            if (m_SpriteRenderer != null) return TextureHelper.IsSubTexture(m_SpriteRenderer);
            if (m_Image != null) return TextureHelper.IsSubTexture(m_Image);
            if (m_RawImage != null) return TextureHelper.IsSubTexture(m_RawImage);
            return false;
        }

        public Vector4 GetTextureCoords()
        {
            if (m_SpriteRenderer != null) return TextureHelper.GetUvInAtlasVector4(m_SpriteRenderer);
            if (m_Image != null) return TextureHelper.GetUvInAtlasVector4(m_Image);
            if (m_RawImage != null) return TextureHelper.GetUvInAtlasVector4(m_RawImage);
            // With no renderer, the full UV rectangle (0,0,1,1) is returned.
            return new Vector4(0, 0, 1, 1);
        }

        public void SetTextureOffset(Vector2 offset)
        {
            // The SpriteRenderer path goes through material, which in Unity gives that renderer
            // its own material instance. UI graphics write to materialForRendering, the material
            // actually drawn.
            if (m_SpriteRenderer != null)
                m_SpriteRenderer.material.SetTextureOffset("_MainTex", offset);
            else if (m_Image != null)
                m_Image.materialForRendering.SetTextureOffset("_MainTex", offset);
            else if (m_RawImage != null)
                m_RawImage.materialForRendering.SetTextureOffset("_MainTex", offset);
        }

        public Sprite GetSprite()
        {
            // A RawImage has no sprite, so it yields null like an empty wrapper, and SetSprite
            // ignores it too.
            if (m_SpriteRenderer != null) return m_SpriteRenderer.sprite;
            if (m_Image != null) return m_Image.sprite;
            return null;
        }

        public void SetSprite(Sprite sprite)
        {
            if (m_SpriteRenderer != null) m_SpriteRenderer.sprite = sprite;
            else if (m_Image != null) m_Image.sprite = sprite;
        }

        public bool IsRawImage()
        {
            return m_RawImage != null;
        }

        public void SetRawImageTexture(Texture2D texture2D)
        {
            if (m_RawImage != null) m_RawImage.texture = texture2D;
        }

        public void SetColor(Color color)
        {
            if (m_SpriteRenderer != null) m_SpriteRenderer.color = color;
            else if (m_Image != null) m_Image.color = color;
            else if (m_RawImage != null) m_RawImage.color = color;
        }

        public Color GetColor()
        {
            if (m_SpriteRenderer != null) return m_SpriteRenderer.color;
            if (m_Image != null) return m_Image.color;
            if (m_RawImage != null) return m_RawImage.color;
            return Color.white;
        }

        public float GetAlpha()
        {
            if (m_SpriteRenderer != null) return m_SpriteRenderer.color.a;
            if (m_Image != null) return m_Image.color.a;
            if (m_RawImage != null) return m_RawImage.color.a;
            // An empty wrapper reports alpha 0, while GetColor reports white.
            return 0;
        }

        public void SetAlpha(float alpha)
        {
            // Rebuilds the color from its current RGB so only alpha changes; for example,
            // (1,0.5,0,1) with alpha 0.3 becomes (1,0.5,0,0.3).
            if (m_SpriteRenderer != null)
                m_SpriteRenderer.color = new Color(m_SpriteRenderer.color.r, m_SpriteRenderer.color.g,
                    m_SpriteRenderer.color.b, alpha);
            else if (m_Image != null)
                m_Image.color = new Color(m_Image.color.r, m_Image.color.g, m_Image.color.b, alpha);
            else if (m_RawImage != null)
                m_RawImage.color = new Color(m_RawImage.color.r, m_RawImage.color.g, m_RawImage.color.b, alpha);
        }

        public void SetMaterial(Material material)
        {
            // SpriteRenderer gets sharedMaterial, so no per-renderer copy is made here.
            if (m_SpriteRenderer != null) m_SpriteRenderer.sharedMaterial = material;
            else if (m_Image != null) m_Image.material = material;
            else if (m_RawImage != null) m_RawImage.material = material;
        }

        public void SetMaterialDefault()
        {
            // Null on a UI graphic makes Unity fall back to its default UI material.
            // SpriteRenderer instead gets the shared default from SharedMST.
            if (m_SpriteRenderer != null)
                m_SpriteRenderer.sharedMaterial = SharedMST.Instance.MATERIAL_DEFAULT_NORMAL;
            else if (m_Image != null)
                m_Image.material = null;
            else if (m_RawImage != null)
                m_RawImage.material = null;
        }

        public bool IsEmpty()
        {
            return m_SpriteRenderer == null && m_Image == null && m_RawImage == null;
        }
    }
}

/*
 * Puts a material built from the "ts/AlphaMaskRepeat" shader on this object's renderer through a
 * RendererWrapper, feeds it the mask texture and scrolls the mask by adding to two offsets every
 * update. OnEnable creates the material and wrapper lazily, assigns the material, marks the
 * component initialised, runs the base enable and then Refresh, which sets the texture and blend
 * factors. OnDisable and OnDestroy put the shared default material back on the renderer.
 */
using Nordedor.Framework.Core.Utilities;
using UnityEngine;

namespace Nordedor.Framework.Components.DORDELIX
{
    public class AlphaMaskBasic : UpdateInEditor
    {
        private RendererWrapper m_RendererWrapper;

        private Material m_Material;

        public Texture2D _Mask;

        public float _OffsetXSpeed;
        public float _OffsetYSpeed;

        public float _OffsetX;
        public float _OffsetY;

        public bool _BlendModeAdd;

        /// <summary>
        /// Used as a flag. It is null until the first OnEnable and holds default(Color) afterwards,
        /// so OnDestroy only restores the material once the component has been enabled.
        /// </summary>
        private Color? m_Inicialized;

        private void Refresh()
        {
            m_Material.SetTexture("_MainTex2", _Mask);

            // Both modes use SrcAlpha as the source factor. The normal mode scales the destination
            // by OneMinusSrcAlpha, giving ordinary alpha blending. Add mode keeps the whole
            // destination (factor One), which makes the result additive.
            if (!_BlendModeAdd)
            {
                m_Material.SetInt("MySrcMode", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
                m_Material.SetInt("MyDstMode", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
            }
            else
            {
                m_Material.SetInt("MySrcMode", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
                m_Material.SetInt("MyDstMode", (int)UnityEngine.Rendering.BlendMode.One);
            }
        }

        protected override void OnEnable()
        {
            if (m_Material == null)
            {
                m_Material = new Material(Shader.Find("ts/AlphaMaskRepeat"));
            }

            if (m_RendererWrapper == null)
            {
                m_RendererWrapper = new RendererWrapper();
                m_RendererWrapper.SetGameObject(this.gameObject);
            }

            m_RendererWrapper.SetMaterial(m_Material);

            m_Material.SetTexture("_MainTex2", _Mask);

            m_Inicialized = default(Color);

            base.OnEnable();

            Refresh();
        }

        private void OnDestroy()
        {
            if (m_Inicialized != null)
            {
                m_RendererWrapper.SetMaterial(SharedMST.Instance.MATERIAL_DEFAULT_NORMAL);
                // Dropping the wrapper means a later OnEnable builds and binds a fresh one.
                m_RendererWrapper = null;
            }
        }

        protected override void OnDisable()
        {
            m_RendererWrapper.SetMaterial(SharedMST.Instance.MATERIAL_DEFAULT_NORMAL);
            base.OnDisable();
        }

        protected override void Update2()
        {
            float deltaTime = GetDeltaTime();
            // Offsets grow without wrapping. For example, a speed of 0.5 with a deltaTime of 0.02
            // adds 0.01 per update. The shader property names below are passed exactly as written.
            _OffsetX += deltaTime * _OffsetXSpeed;
            _OffsetY += deltaTime * _OffsetYSpeed;
            m_Material.SetFloat("_OffestX", _OffsetX);
            m_Material.SetFloat("_OffestY", _OffsetY);
        }
    }
}

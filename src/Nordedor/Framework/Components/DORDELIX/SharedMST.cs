/*
 * Holds shared shaders, materials and gradient textures for the renderer helpers, created lazily.
 * Instance creates the object on first use and runs Init whenever any of seven checked materials
 * is null, which includes the first access. Init looks shaders up by name and builds a new
 * material for each field. It sets blend factors through the MySrcMode and MyDstMode properties,
 * so materials that share one shader can blend differently. Gradient textures are loaded from
 * Resources and set to repeat.
 */
using Nordedor.Framework.Core.Utilities;
using UnityEngine;
using UnityEngine.Rendering;

namespace Nordedor.Framework.Components.DORDELIX
{
    public class SharedMST
    {
        // Textures
        public Texture2D SHINY_GRADIENT;
        public Texture2D SHINY_GRADIENT_1;
        public Texture2D SHINY_GRADIENT_2;
        public Texture2D SHINY_GRADIENT_3;
        public Texture2D SHINY_GRADIENT_4;


        // Shaders
        public Shader SHADER_DYNAMIC;
        public Shader SHADER_DYNAMIC_VERTEX;

        // Materials
        public Material MATERIAL_DEFAULT_COLORIZE_ADD;
        public Material MATERIAL_DEFAULT_COLORIZE_NONE;
        public Material MATERIAL_DEFAULT_COLORIZE_NORMAL;

        public Material MATERIAL_DEFAULT_NONE;
        public Material MATERIAL_DEFAULT_NORMAL;
        public Material MATERIAL_DEFAULT_ADD;

        public Material MATERIAL_NON_RENDER;

        public Material MATERIAL_BASIC_MASK_NORMAL;
        public Material MATERIAL_BASIC_MASK_NONE;
        public Material MATERIAL_BASIC_MASK_ADD;

        public Material MATERIAL_BASIC_TINT;

        public Material MATERIAL_DEFAULT_SPRITE;

        private static SharedMST m_instance;

        public void Init()
        {
            SHADER_DYNAMIC = Shader.Find("ts/dynamic/DynamicShader");
            SHADER_DYNAMIC_VERTEX = Shader.Find("ts/dynamic/DynamicShaderVertex");

            // Each call makes new Material objects, so rerunning Init replaces every field with
            // fresh instances.
            MATERIAL_DEFAULT_SPRITE = new Material(Shader.Find("Sprites/Default"));
            MATERIAL_DEFAULT_NONE = new Material(Shader.Find("ts/fast/SpriteNone"));
            MATERIAL_DEFAULT_NORMAL = new Material(Shader.Find("ts/fast/SpriteAlpha"));
            MATERIAL_DEFAULT_ADD = new Material(Shader.Find("ts/fast/SpriteAdd"));

            // The three colorize materials share one shader, and only the blend factors set below
            // tell them apart.
            MATERIAL_DEFAULT_COLORIZE_ADD = new Material(Shader.Find("ts/dynamic/ColorizeAdd"));
            MATERIAL_DEFAULT_COLORIZE_NONE = new Material(Shader.Find("ts/dynamic/ColorizeAdd"));
            MATERIAL_DEFAULT_COLORIZE_NORMAL =
                new Material(Shader.Find("ts/dynamic/ColorizeAdd"));

            MATERIAL_BASIC_MASK_NORMAL = new Material(Shader.Find("ts/dynamic/BasicMask"));
            MATERIAL_BASIC_MASK_NONE = new Material(Shader.Find("ts/dynamic/BasicMask"));
            MATERIAL_BASIC_MASK_ADD = new Material(Shader.Find("ts/dynamic/BasicMask"));
            MATERIAL_NON_RENDER = new Material(Shader.Find("ts/fast/NonRender"));

            // Blend factors are passed as BlendMode integers; SrcAlpha with OneMinusSrcAlpha is
            // standard alpha blending.
            MATERIAL_BASIC_MASK_NORMAL.SetInt("MySrcMode", (int) BlendMode.SrcAlpha);
            MATERIAL_BASIC_MASK_NORMAL.SetInt("MyDstMode", (int) BlendMode.OneMinusSrcAlpha);

            MATERIAL_BASIC_MASK_NONE.SetInt("MySrcMode", (int) BlendMode.SrcColor);
            MATERIAL_BASIC_MASK_NONE.SetInt("MyDstMode", (int) BlendMode.Zero);
            // Only the NONE mask variant turns on the MASK_ADV keyword.
            MATERIAL_BASIC_MASK_NONE.EnableKeyword("MASK_ADV");

            MATERIAL_BASIC_MASK_ADD.SetInt("MySrcMode", (int) BlendMode.SrcAlpha);
            MATERIAL_BASIC_MASK_ADD.SetInt("MyDstMode", (int) BlendMode.One);

            MATERIAL_DEFAULT_COLORIZE_NORMAL.SetInt("MySrcMode", (int) BlendMode.SrcAlpha);
            MATERIAL_DEFAULT_COLORIZE_NORMAL.SetInt("MyDstMode", (int) BlendMode.OneMinusSrcAlpha);

            MATERIAL_DEFAULT_COLORIZE_NONE.SetInt("MySrcMode", (int) BlendMode.SrcColor);
            MATERIAL_DEFAULT_COLORIZE_NONE.SetInt("MyDstMode", (int) BlendMode.Zero);

            MATERIAL_DEFAULT_COLORIZE_ADD.SetInt("MySrcMode", (int) BlendMode.SrcAlpha);
            MATERIAL_DEFAULT_COLORIZE_ADD.SetInt("MyDstMode", (int) BlendMode.One);

            // Repeat wrapping lets the gradient tile when its UVs move beyond the 0..1 range.
            SHINY_GRADIENT = (Resources.Load("TSGradient") as Texture2D);
            SHINY_GRADIENT.wrapMode = TextureWrapMode.Repeat;
            SHINY_GRADIENT_1 = (Resources.Load("TSGradient1") as Texture2D);
            SHINY_GRADIENT_1.wrapMode = TextureWrapMode.Repeat;
            SHINY_GRADIENT_2 = (Resources.Load("TSGradient2") as Texture2D);
            SHINY_GRADIENT_2.wrapMode = TextureWrapMode.Repeat;
            SHINY_GRADIENT_3 = (Resources.Load("TSGradient3") as Texture2D);
            SHINY_GRADIENT_3.wrapMode = TextureWrapMode.Repeat;
        }

        public static SharedMST Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new SharedMST();
                }

                // Only the sprite, default and colorize materials are checked. If any of them has
                // been destroyed or was never made, Init rebuilds everything.
                if (m_instance.MATERIAL_DEFAULT_SPRITE == null ||
                    m_instance.MATERIAL_DEFAULT_NONE == null ||
                    m_instance.MATERIAL_DEFAULT_NORMAL == null ||
                    m_instance.MATERIAL_DEFAULT_ADD == null ||
                    m_instance.MATERIAL_DEFAULT_COLORIZE_ADD == null ||
                    m_instance.MATERIAL_DEFAULT_COLORIZE_NONE == null ||
                    m_instance.MATERIAL_DEFAULT_COLORIZE_NORMAL == null)
                {
                    m_instance.Init();
                }

                return m_instance;
            }
        }
    }
}

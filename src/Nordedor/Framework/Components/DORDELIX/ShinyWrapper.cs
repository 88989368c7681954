/*
 * Pushes shine parameters and a gradient texture onto a material and keeps that material.
 * Distortion and SetColorShiny therefore only work after SetSettings has run.
 */
using UnityEngine;

namespace Nordedor.Framework.Components.DORDELIX
{
    public class ShinyWrapper
    {
        private Material m_Material;

        /// <summary>
        /// These shader property names are shared by SetSettings and the later setters, so all of
        /// them write the same properties.
        /// </summary>
        const string _LightSize = "_LightSize";
        const string _Intensity = "_Intensity";
        const string _OnlyLight = "_OnlyLight";
        const string _LightBump = "_LightBump";
        const string _Distortion = "_Distortion";
        const string _ColorShiny = "_ColorShiny";

        public void SetSettings(Material material, float LightSize, float Intensity,
            float OnlyLight, float LightBump, int shinyType, Color ColorShiny,
            Texture2D OverrideShinyType)
        {
            material.SetFloat(_LightSize, LightSize);
            material.SetFloat(_Intensity, Intensity);
            material.SetFloat(_OnlyLight, OnlyLight);
            material.SetColor(_ColorShiny, ColorShiny);
            material.SetFloat(_LightBump, LightBump);

            Texture2D tex2D;

            // Types 0 to 3 pick a shared gradient, and any other value falls back to type 0's
            // gradient. A non-null OverrideShinyType replaces the choice either way.
            if (shinyType == 0) tex2D = SharedMST.Instance.SHINY_GRADIENT;
            else if (shinyType == 1) tex2D = SharedMST.Instance.SHINY_GRADIENT_1;
            else if (shinyType == 2) tex2D = SharedMST.Instance.SHINY_GRADIENT_2;
            else if (shinyType == 3) tex2D = SharedMST.Instance.SHINY_GRADIENT_3;
            else tex2D = SharedMST.Instance.SHINY_GRADIENT;

            if (OverrideShinyType != null) tex2D = OverrideShinyType;
            material.SetTexture("_MainTex2", tex2D);
            // Kept for the later setters; calling SetSettings again moves them to the new
            // material.
            m_Material = material;
        }

        public void Distortion(float distortion)
        {
            m_Material.SetFloat(_Distortion, distortion);
        }

        public void SetColorShiny(Color color)
        {
            m_Material.SetColor(_ColorShiny, color);
        }
    }
}

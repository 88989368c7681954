/*
 * Holds one material made from the dynamic shader and writes visual settings straight into its
 * properties. Callers fetch the material with GetMaterial and change it through the setters in any
 * order; a later call overwrites the earlier value.
 */
using UnityEngine;

namespace Nordedor.Framework.Components.DORDELIX
{
	/// <summary>
	/// The material of DynamicMaterial's shader: each setting goes into the shader property of
	/// the same name.
	/// </summary>
	public class DynamicShaderCore
	{
		/// <summary>
		/// Each instance builds its own material when it is constructed, so settings on one object
		/// never reach another's material.
		/// </summary>
		private readonly Material m_Material = new Material(Shader.Find("ts/DynamicMaterial"));

		public Material GetMaterial()
		{
			return m_Material;
		}

		public void SetColor(Color color, bool force)
		{
			m_Material.SetColor("_Color", color);
			// Flags are stored as float properties, so true becomes 1 and false 0.
			m_Material.SetFloat("_ForceColor", force ? 1 : 0);
		}

		/// <summary>
		/// The integer mode is stored as a float, so 2 becomes 2.0.
		/// </summary>
		public void SetBlendMode(int mode) { m_Material.SetFloat("_BlendMode", mode); }
		public void SetGrey(float grey) { m_Material.SetFloat("_Grey", grey); }
		public void SetHue(float hue) { m_Material.SetFloat("_Hue", hue); }
		public void SetBrightness(float brightness) { m_Material.SetFloat("_Brightness", brightness); }
		public void SetBrightnessMultiply(float brightness) { m_Material.SetFloat("_BrightnessM", brightness); }
		public void SetContrast(float contrast) { m_Material.SetFloat("_Contrast", contrast); }
		public void SetShiny(bool shiny) { m_Material.SetFloat("_Shiny", shiny ? 1 : 0); }
		public void SetClip(float clip) { m_Material.SetFloat("_Clip", clip); }
		public void SetMask(bool mask) { m_Material.SetFloat("_MaskGuiMode", mask ? 1 : 0); }
		public void SetAtlas(bool atlas) { m_Material.SetFloat("_Atlas", atlas ? 1 : 0); }
		public void SetAtlasCoords(Vector4 coords) { m_Material.SetVector("_AtlasCoords", coords); }
	}
}

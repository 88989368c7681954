/*
 * Keeps a set of inspector colour adjustments (blend mode, tint, grey, hue, brightness, contrast,
 * clip, shiny, mask) and pushes them into a DynamicShaderCore, whose material is then assigned to
 * the GameObject's renderer through a RendererWrapper. Init lazily creates both helpers, and every
 * setter calls it first, so setters work even before OnEnable has run. Each setter stores its
 * value, forwards it to the shader object and reassigns the material. Refresh re-sends every value
 * at once, on enable and also every frame when _RefreshPropertyInUpdate is set, in edit mode as
 * well as play mode. The colour tweens go through the Color property, so each tween step runs
 * SetColor.
 */
using DG.Tweening;
using Nordedor.Framework.Core.Utilities;
using UnityEngine;

namespace Nordedor.Framework.Components.DORDELIX
{
	[ExecuteInEditMode]
	public class DynamicMaterial : MonoBehaviour
	{
		[Header("Blend Mode (0-None,1-Normal,2-Add)")]
		[Range(0,2)]
		public int _BlendMode=1;
		public Color _Color = new Color(1,1,1,1);
		[Range(0,1)]
		public float _Grey;
		[Range(-1, 1)]
		public float _Hue;
		[Range(-1,1)]
		public float _Brightness;
		[Range(-1, 1)]
		public float _BrightnessM;
		[Range(1,10)]
		public float _Contrast=1;
		[Range(0,1)]
		public float _Clip=1;
		public bool _Shiny;
		/// <summary>
		/// Recomputed in each Refresh from the renderer wrapper and never exposed in the inspector.
		/// </summary>
		bool m_Atlas;
		public bool _MaskGuiMode;
		public bool _RefreshPropertyInUpdate;
		public bool _ForceColor;
		protected DynamicShaderCore m_dynamicShader;
		protected RendererWrapper m_RendererWrapper;
		public RendererWrapper _Image
		{
			get
			{
				if (m_RendererWrapper == null)
				{
					m_RendererWrapper = new RendererWrapper();
					m_RendererWrapper.SetGameObject(gameObject);
				}
				return m_RendererWrapper;
			}
		}

		/// <summary>
		/// Used only as a flag: it stays null until Init runs and is set back to null in OnDestroy,
		/// and its colour value is never read.
		/// </summary>
		private Color? m_Inicialized;

		/// <summary>
		/// Every shader value is sent before SetMaterial, so the renderer receives the material
		/// with the whole current state; the colour is also set on the renderer itself.
		/// </summary>
		private void Refresh()
		{
			Init();
			m_Atlas = m_RendererWrapper.IsSubtexture();
			m_dynamicShader.SetAtlas(m_Atlas);
			// Atlas coordinates are only sent for a subtexture; otherwise the shader keeps
			// whatever coordinates it had.
			if(m_Atlas)
				m_dynamicShader.SetAtlasCoords(m_RendererWrapper.GetTextureCoords());
			m_dynamicShader.SetBlendMode(_BlendMode);
			m_dynamicShader.SetGrey(_Grey);
			m_dynamicShader.SetHue(_Hue);
			m_dynamicShader.SetColor(_Color, _ForceColor);
			m_dynamicShader.SetBrightness(_Brightness);
			m_dynamicShader.SetBrightnessMultiply(_BrightnessM);
			m_dynamicShader.SetContrast(_Contrast);
			m_dynamicShader.SetShiny(_Shiny);
			m_dynamicShader.SetClip(_Clip);
			m_dynamicShader.SetMask(_MaskGuiMode);
			m_RendererWrapper.SetMaterial(m_dynamicShader.GetMaterial());
			m_RendererWrapper.SetColor(_Color);
		}
			
		
		public void SetBlendMode(int type)
		{
			Init();
			_BlendMode = type;
			m_dynamicShader.SetBlendMode(_BlendMode);
			m_RendererWrapper.SetMaterial(m_dynamicShader.GetMaterial());
		}

		public void SetHue(float hue)
		{
			Init();
			_Hue = hue;
			m_dynamicShader.SetHue(_Hue);
			m_RendererWrapper.SetMaterial(m_dynamicShader.GetMaterial());
		}

		public void SetGrey(float grey)
		{
			Init();
			_Grey = grey;
			m_dynamicShader.SetGrey(_Grey);
			m_RendererWrapper.SetMaterial(m_dynamicShader.GetMaterial());
		}


		public void SetColor(Color color)
		{
			Init();
			_Color = color;
			m_dynamicShader.SetColor(_Color,_ForceColor);
			m_RendererWrapper.SetMaterial(m_dynamicShader.GetMaterial());
			m_RendererWrapper.SetColor(_Color);
		}

		/// <summary>
		/// Only alpha changes; for example (1, 0.5, 0, 1) with alpha 0.3 becomes (1, 0.5, 0, 0.3).
		/// </summary>
		public void SetAlpha(float alpha)
		{
			Init();
			_Color = new Color(_Color.r,_Color.g,_Color.b,alpha);
			m_dynamicShader.SetColor(_Color, _ForceColor);
			m_RendererWrapper.SetMaterial(m_dynamicShader.GetMaterial());
			m_RendererWrapper.SetColor(_Color);
		}

		/// <summary>
		/// With setVariable false the shader gets the value but _Brightness keeps its base value;
		/// for example base 0.2 plus an external offset of 0.5 sends 0.7 while the field stays 0.2.
		/// </summary>
		public void SetBrightness(float brightnesss, bool setVariable = true)
		{
			Init();
			if(setVariable)
				_Brightness = brightnesss;
			m_dynamicShader.SetBrightness(brightnesss);
			m_RendererWrapper.SetMaterial(m_dynamicShader.GetMaterial());
		}

		public void SetBrightnessMultiply(float brightnessM, bool setVariable = true)
		{
			Init();
			if(setVariable)
				_BrightnessM = brightnessM;
			m_dynamicShader.SetBrightnessMultiply(brightnessM);
			m_RendererWrapper.SetMaterial(m_dynamicShader.GetMaterial());
		}

		public void SetContrast(float contrast)
		{
			Init();
			_Contrast = contrast;
			m_dynamicShader.SetContrast(contrast);
			m_RendererWrapper.SetMaterial(m_dynamicShader.GetMaterial());
		}
		
		public void SetClip(float clip)
		{
			Init();
			_Clip = clip;
			m_dynamicShader.SetClip(clip);
			m_RendererWrapper.SetMaterial(m_dynamicShader.GetMaterial());
		}
		public void SetMaskGui(bool mask)
		{
			Init();
			_MaskGuiMode = mask;
			m_dynamicShader.SetMask(mask);
			m_RendererWrapper.SetMaterial(m_dynamicShader.GetMaterial());
		}

		public void SetShiny(bool shiny)
		{
			Init();
			_Shiny = shiny;
			m_dynamicShader.SetShiny(shiny);
			m_RendererWrapper.SetMaterial(m_dynamicShader.GetMaterial());
		}

		/// <summary>
		/// Does not call Init, so it needs Init or OnEnable to have run first.
		/// </summary>
		public Material GetMaterial()
		{
			return m_dynamicShader.GetMaterial();
		}

		void OnEnable()
		{
			Init();

			Refresh();
		}

	

		public void Init()
		{
			if(m_Inicialized==null)
				m_Inicialized = new Color();
			if (m_dynamicShader == null)
			{
				m_dynamicShader = new DynamicShaderCore();
			}
			if (m_RendererWrapper == null)
			{
				m_RendererWrapper= new RendererWrapper();
				m_RendererWrapper.SetGameObject(gameObject);
			}
		}

		/// <summary>
		/// Relies on the wrapper created by Init during OnEnable.
		/// </summary>
		protected void OnDisable()
		{
			m_RendererWrapper.SetMaterialDefault();
		}
			
		/// <summary>
		/// The wrapper is only touched if Init ran; the references are then dropped and the flag
		/// cleared.
		/// </summary>
		private void OnDestroy()
		{
			if (m_Inicialized != null)
			{
				m_RendererWrapper.SetMaterialDefault();
				m_RendererWrapper = null;
				m_dynamicShader = null;
			}
			m_Inicialized = null;
		}
			
		private void Update()
		{
			if (_RefreshPropertyInUpdate)
				Refresh();
		}

		public Color Color
		{
			get
			{
				return _Color;
			}
			set
			{
				SetColor(value);
			}
		}
		public Tween DOColor(Color color, float animationtime)
		{
			return DOTween.To(()=> Color, x=> Color = x, color, animationtime);
		}

		public Tween DOFade(float value, float animationTime)
		{
			// Only alpha is tweened; each step rebuilds the colour from the current rgb, so rgb
			// changes made during the tween are kept.
			return DOTween.To(()=> Color.a, x=> Color = new Color(Color.r,Color.g, Color.b,x), value, animationTime);
		}
	}
}

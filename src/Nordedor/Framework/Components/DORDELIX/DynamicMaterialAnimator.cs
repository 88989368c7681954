/*
 * Drives two animations on the sibling DynamicMaterial every update, in the editor and at runtime:
 * a brightness offset and a shiny distortion sweep. Each has its own ProgressTWithSequence, which
 * Refresh configures with repeats and delays and Update2 advances with a speed-scaled frame time;
 * the resulting progress is mapped to a value by a curve or a formula. The brightness offset is
 * added to DynamicMaterial's stored base values with setVariable false, so those bases are never
 * overwritten, and the shiny settings go through a ShinyWrapper on DynamicMaterial's material.
 * Once both animations are finished or switched off, SIGNAL_COMPLTED is dispatched a single time
 * until Refresh re-arms it. OnEnable builds the helpers before Refresh uses them, and OnDisable
 * puts the base values back.
 */
using strange.extensions.signal.impl;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Core.Utilities;
using UnityEngine;

namespace Nordedor.Framework.Components.DORDELIX
{
	[RequireComponent(typeof(DynamicMaterial))]
	public class DynamicMaterialAnimator : UpdateInEditor, IInspectable
	{
		public enum ANIMATION_TYPE
		{
			HALF_SIN,
			BLINK,
			DIGITAL,
			SIN,
		}
		/// <summary>
		/// Dispatched at most once between Refresh calls.
		/// </summary>
		public Signal SIGNAL_COMPLTED=new Signal();
		[Range(0.025f, 3f)]
		public float _SpeedBrightness=1;
		public int _RepeatsBrightness=-1;
		/// <summary>
		/// x and y are the ends of the lerp that maps progress to the brightness offset; the custom
		/// curve ignores them.
		/// </summary>
		public Vector2 _BrightnessOverride=new Vector2(0f,1f);

		[Range(0f, 1f)]
		public float _LightSize=0.25f;
		[Range(0f, 5f)]
		public float _Intensity=1f;
		[Range(-1f, 1f)]
		public float _LightBump=0.18f;
		[Header("Brigthness Anim")]
		public bool _AutoAnimationBrightness;
		public ANIMATION_TYPE _BrightnessType;
		public bool _CustomBrightness;
		[ConditionalHide("_CustomBrightness",true)]
		public AnimationCurve _CustomCurve;
		public bool _BrightnessM;
		public float _FirstDelayBrightness;
		public float _DelayBrightness;
		public int _RepeatSequenceBrightness;
		public float _TimesSequenceDelayBrightness;

		public Color _ColorShiny = new Color(1f,1f,1f,1f);
		public Color _ColorShiny2 = new Color(1f,1f,1f,1f);
		[Header("Shiny Anim")]
		public bool _AutoAnimationShiny;
		[Range(-1f, 1f)]
		public float _OnlyLight;
		[Range(1.5f, -1.5f)]
		public float _Distortion;
		[Range(0f, 3f)]
		public int _ShinyType;
		[Range(0.025f, 3f)]
		public float _SpeedShiny=1;
		public int _RepeatsShiny=-1;
		public bool _AnimateColor;
		/// <summary>
		/// x and y are the ends of the distortion lerp; with the defaults the offset moves from
		/// 1.55 at progress 0 to -1.5 at progress 1.
		/// </summary>
		public Vector2 _ShinyOverride=new Vector2(1.55f,-1.5f);

		public Texture2D _OverrideShinyType;
		public float _FirstDelayShiny;
		public float _DelayShiny;
		public int _RepeatSequenceShiny;
		public float _TimesSequenDelayceShiny;
		[Range(0f, 2f)]
		[Header("Set Default(0-None,1-Completed,2-Delay)")]
		public int _DefautltType=2;

		private bool m_allAnimationCompletedDispatch;
		private DynamicMaterial m_DynamicMaterial;
		private ProgressTWithSequence m_BrightnessSequence;
		private ProgressTWithSequence m_ShinySequence;
		private ShinyWrapper m_ShinyWrapper;

		private float m_AddBrightness = 0f;
		private float m_AddDistortion = 0f;
		private bool m_CompletedBrightness;
		private bool m_CompletedShiny;

		/// <summary>
		/// Set in OnEnable and checked in OnDestroy as an "enabled at least once" flag.
		/// </summary>
		private Color? m_Inicialized;

		protected override void Update2()
		{
			float dt = GetDeltaTime();
			if (_AutoAnimationBrightness && !m_CompletedBrightness)
			{
				// The first argument is dt divided by _SpeedBrightness, so a speed of 2 passes
				// half the frame time there.
				float progress = m_BrightnessSequence.Update(dt / _SpeedBrightness, dt);
				bool completed = m_BrightnessSequence.IsCompleted();
				if ((_DefautltType==2 && !m_BrightnessSequence.IsProgressing()) || (_DefautltType==1 && completed))
				{
					m_AddBrightness = 0;
					RefreshBrightness();
					m_CompletedBrightness = completed;
				}
				else
				{
					// HALF_SIN rises from x to y and back over one progress run (progress 0.5
					// gives y), BLINK moves from y at 0 to x at 1, SIN makes a full cycle starting
					// at the midpoint (progress 0.25 gives y), and the final branch gives y up to
					// 0.5 and x above it.
					if (_CustomBrightness)
						m_AddBrightness = _CustomCurve.Evaluate(progress);
					else if (_BrightnessType == ANIMATION_TYPE.HALF_SIN)
						m_AddBrightness = Mathf.Lerp(_BrightnessOverride.x, _BrightnessOverride.y, Mathf.Sin(progress * 3.1415f));
					else if (_BrightnessType == ANIMATION_TYPE.BLINK)
						m_AddBrightness = Mathf.Lerp(_BrightnessOverride.x, _BrightnessOverride.y, Mathf.Cos(progress * 1.57079f));
					else if (_BrightnessType == ANIMATION_TYPE.SIN)
						m_AddBrightness = Mathf.Lerp(_BrightnessOverride.x, _BrightnessOverride.y, (Mathf.Sin(progress * 6.283f) + 1f) / 2f);
					else
					{
						if (progress > 0.5f)
							m_AddBrightness = _BrightnessOverride.x;
						else
							m_AddBrightness = _BrightnessOverride.y;
					}
					RefreshBrightness();
					m_CompletedBrightness = completed;
				}
			}
			else
			{
				// Clears a leftover offset once after the animation is switched off; the non-zero
				// check avoids reassigning the material every frame.
				if (!_AutoAnimationBrightness && m_AddBrightness != 0)
				{
					m_AddBrightness = 0;
					RefreshBrightness();
				}
			}
			if (_AutoAnimationShiny && !m_CompletedShiny)
			{
				float progress = m_ShinySequence.Update(dt / _SpeedShiny, dt);
				bool completed = m_ShinySequence.IsCompleted();
				if ((_DefautltType== 2 && !m_ShinySequence.IsProgressing()) || (_DefautltType==1 && completed))
				{
					m_AddDistortion = 0;
					m_DynamicMaterial.SetShiny(false);
					m_ShinyWrapper.Distortion(m_AddDistortion + _Distortion);
					m_CompletedShiny = completed;
				}
				else
				{
					m_DynamicMaterial.SetShiny(true);
					// sin(progress·π/2) goes from 0 to 1, so the offset moves from
					// _ShinyOverride.x to .y, and _Distortion is added on top.
					m_AddDistortion = Mathf.Lerp(_ShinyOverride.x, _ShinyOverride.y, Mathf.Sin(progress * 1.57079f));
					if (_AnimateColor)
					{
						Color c=Color.Lerp(_ColorShiny, _ColorShiny2,progress);
						m_ShinyWrapper.SetColorShiny(c);

					}
					m_ShinyWrapper.Distortion(m_AddDistortion + _Distortion);
					m_CompletedShiny = completed;
				}
			}
			else
			{
				if (!_AutoAnimationShiny && m_AddDistortion != 0)
				{				
					m_AddDistortion = 0;
					m_ShinyWrapper.Distortion(m_AddDistortion + _Distortion);
					m_DynamicMaterial.SetShiny(false);
				}
			}

			if (!m_allAnimationCompletedDispatch)
			{
				// Each animation must be either finished or switched off; if both are off, the
				// signal fires on the first update.
				if ((m_CompletedBrightness || !_AutoAnimationBrightness) && (m_CompletedShiny || !_AutoAnimationShiny))
				{
					m_allAnimationCompletedDispatch = true;
					SIGNAL_COMPLTED.Dispatch();
				}
			}
		}


		/// <summary>
		/// _BrightnessM selects which channel receives base plus offset, and the other is zeroed;
		/// for example _Brightness 0.1 with offset 0.4 sends brightness 0.5 and multiply 0.
		/// </summary>
		private void RefreshBrightness()
		{
			if (!_BrightnessM)
			{
				m_DynamicMaterial.SetBrightness(m_AddBrightness + m_DynamicMaterial._Brightness, false);
				m_DynamicMaterial.SetBrightnessMultiply(0, false);
			}
			else
			{
				m_DynamicMaterial.SetBrightness(0, false);
				m_DynamicMaterial.SetBrightnessMultiply(m_AddBrightness + m_DynamicMaterial._BrightnessM, false);
			}
		}
		public bool IsShinyCompleted()
		{
			return m_CompletedShiny;
		}
		public bool IsBrightnessCompleted()
		{
			return m_CompletedBrightness;
		}

		/// <summary>
		/// Does nothing before OnEnable has created the sequence; Refresh then clears the completed
		/// flags so the animation and the signal can run again.
		/// </summary>
		public void ResetBrightnessAnimation()
		{
			if (m_BrightnessSequence != null)
			{
				m_BrightnessSequence.Reset(true);
				Refresh();
			}
		}

		public void ResetShinyAnimation()
		{
			if (m_ShinySequence != null)
			{
				m_ShinySequence.Reset(true);
				Refresh();
			}
		}

		/// <summary>
		/// Shiny parameters are only pushed when the shiny animation is on; SetShiny turns the
		/// effect on or off to match.
		/// </summary>
		private void Refresh()
		{
			m_CompletedBrightness = false;
			m_CompletedShiny = false;
			m_allAnimationCompletedDispatch = false;
			m_BrightnessSequence.SetSettings(_RepeatsBrightness, _DelayBrightness, _FirstDelayBrightness,_RepeatSequenceBrightness,_TimesSequenceDelayBrightness);
			m_ShinySequence.SetSettings(_RepeatsShiny, _DelayShiny, _FirstDelayShiny,_RepeatSequenceShiny,_TimesSequenDelayceShiny);
			m_DynamicMaterial.Init();
			m_DynamicMaterial.SetShiny(_AutoAnimationShiny);
			if (_AutoAnimationShiny)
				m_ShinyWrapper.SetSettings(m_DynamicMaterial.GetMaterial(), _LightSize, _Intensity, _OnlyLight, _LightBump, _ShinyType, _ColorShiny, _OverrideShinyType);
		}

		/// <summary>
		/// Restores DynamicMaterial's stored base brightness values, which the animation never
		/// overwrote.
		/// </summary>
		protected override void OnDisable()
		{
			m_DynamicMaterial.SetShiny(false);
			m_DynamicMaterial.SetBrightnessMultiply(m_DynamicMaterial._BrightnessM, false);
			m_DynamicMaterial.SetBrightness(m_DynamicMaterial._Brightness, false);
			base.OnDisable();
		}

		/// <summary>
		/// The helpers must exist before base.OnEnable and Refresh, because Refresh uses the
		/// sequences, the material and the shiny wrapper.
		/// </summary>
		protected override void OnEnable()
		{
			if (m_DynamicMaterial == null)
				m_DynamicMaterial = gameObject.GetComponent<DynamicMaterial>();
			if (m_BrightnessSequence == null)
				m_BrightnessSequence=new ProgressTWithSequence();
			if (m_ShinySequence == null)
				m_ShinySequence=new ProgressTWithSequence();
			if (m_ShinyWrapper == null)
				m_ShinyWrapper=new ShinyWrapper();
			m_Inicialized = new Color();
			base.OnEnable();
			Refresh();	
		}

		/// <summary>
		/// References are only dropped if OnEnable ran at least once.
		/// </summary>
		private void OnDestroy()
		{
			if (m_Inicialized != null)
			{
				m_BrightnessSequence = null;
				m_ShinySequence = null;
				m_DynamicMaterial = null;
				m_ShinyWrapper = null;
			}
		}
	}
}

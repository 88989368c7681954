/*
 * Abstract base for every screen and popup view. It holds the injected screen manager and DI
 * container, an optional component layout and a background image. Start instantiates the layout's
 * components, hooks buttons named OptionsButton and BackButton to OptionsClick and Back, then
 * marks the view started and schedules queued actions two frames later. EnsureAfterStartRun runs
 * an action immediately once the view has started, or queues it until then. The Init overloads are
 * empty hooks for subclasses, and CheckParams validates typed parameters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using DG.Tweening;
using Nordedor.Framework.Core.EditorAtributes;

namespace Nordedor.Framework.ScreenManager
{
	public abstract class ScreenView : MonoBehaviour, IScreenView
	{
		public Image _BackgroundImage;

		public bool _UseLayout;

		[ConditionalHide("_UseLayout", true)]
		public Base.ScreenComponentsLayout _ScreenLayout;

		public Image Background
		{
			// Caches the Image on this object on first use. The setter copies sprite and material
			// onto that image rather than replacing the reference.
			get { return _BackgroundImage ?? (_BackgroundImage = GetComponent<Image>()); }
			set
			{
				if (value != null && Background != null)
				{
					Background.sprite = value.sprite;
					Background.material = value.material;
				}
			}
		}

		private Material m_ShaderedMaterial;

		public event EventHandler<EventArgs> _OnBackClick = (a, b) => { };

		[InjectAttribute]
		protected readonly IScreenManager _screenManager;

		[InjectAttribute]
		protected DiContainer _container;

		private bool _started = false;

		private List<Action> _startExecutions = new List<Action>();

		protected virtual void Start()
		{
			_BackgroundImage = GetComponent<Image>();
			// Initialize dynamic components instaces
			InitializeComponents();

			// _started flips right after scheduling. Actions passed to EnsureAfterStartRun after
			// Start run at once; those queued earlier wait two frames.
			StartCoroutine(AfterStartExecutions());
			_started = true;
		}

		private IEnumerator AfterStartExecutions()
		{
			// The two null yields defer the queued actions until two frames after Start.
			yield return null;
			yield return null;
			foreach (var action in _startExecutions)
				action();

			_startExecutions.Clear();
		}

		public virtual void OnCreate()
		{

		}

		protected void EnsureAfterStartRun(Action action)
		{
			if (_started)
				action();
			else
				_startExecutions.Add(action);
		}

		private void InitializeComponents()
		{
			if (_ScreenLayout != null)
			{
				_ScreenLayout.InitializeComponents(_container, this);
				// Set up default onBack method for default back button if present
				var optionsButton = GetScreenComponent<Button>("OptionsButton");
				if (optionsButton)
				{
					optionsButton.onClick.AddListener(OptionsClick);
				}

				var backButton = GetScreenComponent<Button>("BackButton");
				if (backButton)
				{
					backButton.onClick.AddListener(Back);
				}
			}
		}

		/// <summary>
		/// Both lookups require _ScreenLayout to be assigned.
		/// </summary>
		protected T GetScreenComponent<T>() where T : Component
		{
			return _ScreenLayout.GetScreenComponent<T>();
		}

		protected T GetScreenComponent<T>(string componentName) where T : Component
		{
			return _ScreenLayout.GetScreenComponent<T>(componentName);
		}

		public virtual void Back()
		{
			_OnBackClick(this, new EventArgs());
		}

		public virtual void OptionsClick()
		{
		}

		public virtual Image RenderBackground()
		{
			if (Background != null)
			{
				// Uses a screenshot as the backdrop sprite. The shader material is created once
				// per view and reused on later calls.
				Background.sprite = Core.Helpers.ScreenshotHelper.TakeScreenshot(75, 2, 2);

				if (m_ShaderedMaterial == null)
				{
					m_ShaderedMaterial = new UnityEngine.Material(UnityEngine.Shader.Find("ts/fast/PopUpBg"));
				}

				Background.material = m_ShaderedMaterial;

				return Background;
			}
			return null;
		}

		public virtual void Init(Base.ScreenInitParams initParams)
		{

		}

		protected virtual T CheckParams<T>(Base.ScreenInitParams initParams) where T : Base.ScreenInitParams
		{
			if (initParams != null)
			{
				// Returns the cast when the runtime type is T or derives from it. A null parameter
				// throws ScreenInitException naming the expected type.
				if (initParams.GetType().IsAssignableFrom(typeof(T)) || initParams.GetType().IsSubclassOf(typeof(T)))
					return (T)initParams;
			}

			throw new ScreenInitException("Parameters passed are not correct " + typeof(T) + " but found " + (initParams == null ? "null" : initParams.GetType().ToString()));
		}

		public virtual void Init(params object[] initParams)
		{

		}

		public ViewAttribute GetAttribute()
		{
			// Reads the first ViewAttribute on the runtime type, including inherited ones. A class
			// without one throws IndexOutOfRangeException.
			return (ViewAttribute)Attribute.GetCustomAttributes(GetType(), typeof(ViewAttribute), true)[0];
		}
	}
}

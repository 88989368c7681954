/*
 * Navigates between Unity UI views: one full screen held in m_CurrentScreenItemView plus a stack
 * of popups in m_OpenedPopupDictionary, whose last entry counts as the current screen. Views are
 * resolved once from the Zenject container, parented under the canvas, hidden and cached, then
 * reused on later requests. ShowScreen routes through Open to OpenPopup or OpenScreen, which fade
 * views and raise OnScreenChange; closing a popup fades it out, drops it from the stack and
 * reactivates whatever is then on top. Setup must run before Start, since preloading and prefab
 * setup use the canvas and flags it stores, and Escape calls Back on the topmost view unless
 * PreventEscapeClick is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Nordedor.Framework.Core.Logging;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.ScreenManager.Base;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Nordedor.Framework.ScreenManager
{
    /// <summary>
    /// ScreenManagerInstaller creates this component and calls Setup on it, so the installer must
    /// sit on the same GameObject.
    /// </summary>
    [RequireComponent(typeof(ScreenManagerInstaller))]
    public class ScreenManager : MonoBehaviour, IScreenManager
    {
        /// <summary>
        /// Color for fading effect.
        /// </summary>
        private Color FadeColor;
        /// <summary>
        /// Type of screen fading effect.
        /// </summary>
        private FadeType _FadingType;
        /// <summary>
        /// Event is triggered after preloading of all screens.
        /// </summary>
        public event EventHandler _OnPreloadFinished;
        /// <summary>
        /// Indication of preloading all screens.
        /// </summary>
        private bool _PreloadScreens;

        public FadeType FadeType
        {
            get { return _FadingType;}
        }

        public Canvas Canvas
        {
            get { return m_canvas; }
        }

        public bool Active { get; set; }

        /// <summary>
        /// Prevent go to previous screens by side key (escape key);
        /// </summary>
        public bool PreventEscapeClick { get; set; }


        /// <summary>
        /// Save all created screens.
        /// </summary>
        private readonly List<ScreenView> m_ScreenList = new List<ScreenView>();
        /// <summary>
        /// Opened popups.
        /// </summary>
        private readonly List<BasePopupScreen> m_OpenedPopupDictionary = new List<BasePopupScreen>();

        
        /// <summary>
        /// Every view created here is parented under this canvas by SetupNewPrefab.
        /// </summary>
        private Canvas m_canvas;

        /// <summary>
        /// Filled by Zenject because the installer instantiates this component through the
        /// container; GetView and PreloadScreens resolve view instances from it.
        /// </summary>
        [Inject]
        private DiContainer m_DiContainer;
        /// <summary>
        /// Link for open screen.
        /// </summary>
        [SerializeField]
        private ScreenView m_CurrentScreenItemView = null;

        /// <summary>
        /// Starts with an empty delegate so the forwarding handler added in SetupNewPrefab can
        /// invoke it even when nobody has subscribed.
        /// </summary>
        public event EventHandler<System.EventArgs> _OnBackClick = (a, b) => { };
       
        /// <summary>
        /// Color background opened with popup.
        /// </summary>
        private Image m_popupBackground;
       
        public event EventHandler<ScreenChangeArgs> OnScreenChange;

        /// <summary>
        /// A popup on top of the stack counts as the current screen, not the full screen beneath
        /// it.
        /// </summary>
        public ScreenView CurrentScreen
        {
            get { return GetCurrentOpenedScreen(); }
        }

        /// <summary>
        /// Setup new screen manager.
        /// </summary>
        /// <param name="fadeColor">Color for fading effect.</param>
        /// <param name="fadingType">Indication for type of fading effect.</param>
        /// <param name="preloadScreens">Indication for preview preload all screens.</param>
        public void Setup(Color fadeColor, FadeType fadingType, bool preloadScreens, Canvas canvas)
        {
            // Called by ScreenManagerInstaller.InstallBindings right after the component is
            // created, so these values are set before Start reads them.
            FadeColor = fadeColor;
            _FadingType = fadingType;
            _PreloadScreens = preloadScreens;
            m_canvas = canvas;
        }

        /// <summary>
        /// Checking indication of preloading all screens.
        /// </summary>
        void Start()
        {
            // Unity calls Start after Awake, by which point the installer has already called
            // Setup.
            if (_PreloadScreens) PreloadScreens(this);
        }

        /// <summary>
        /// Preloading all screens.
        /// </summary>
        /// <param name="manager">Manager of screens.</param>
        private void PreloadScreens(ScreenManager manager)
        {
            // Creates every ViewAttribute type up front, skipping any type assignable to the
            // current screen's type; with MenuScreen current, MenuScreen and its subclasses are
            // skipped.
            foreach (var type in ScreenManagerInstaller.GetScreens())
            {
                if (CurrentScreen == null ||
                    !CurrentScreen.GetType().IsAssignableFrom(type))
                {
                    // Views are bound AsSingle in the installer, so this yields the shared
                    // instance for the type.
                    var newView = (ScreenView)m_DiContainer.Resolve(type);
                    SetupNewPrefab(newView);
                    m_ScreenList.Add(newView);
                }
            }
            // iniciate finish event
            if (_OnPreloadFinished != null)
                _OnPreloadFinished.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Init runs now, but the open itself is handed to the Execute extension with the delay, so
        /// the returned view is not yet shown.
        /// </summary>
        public T ShowScreenDelayed<T>(float delay, ScreenInitParams initParams = null) where T : ScreenView
        {
            var existingView = GetView<T>();
            existingView.Init(initParams);

            var currentOpenedScreen = GetCurrentOpenedScreen();
            // Already on top, so nothing is scheduled.
            if (currentOpenedScreen == existingView)
            {
                return existingView.GetComponent<T>();
            }

            this.Execute(() => Open<T>(existingView.GetAttribute(), existingView), delay);
            return (T)existingView;
        }

        /// <summary>
        /// Init is called on every request, including when a cached view is reused.
        /// </summary>
        public T ShowScreen<T>(ScreenInitParams initParams) where T : ScreenView
        {
            var existingView = GetView<T>();
            existingView.Init(initParams);

            var atribute = existingView.GetAttribute();

            return Open<T>(atribute, existingView);
        }

        /// <summary>
        /// directionForward is passed through to the fade animations of both the old and the new
        /// screen.
        /// </summary>
        public T ShowScreen<T>(ScreenInitParams initParams, bool directionForward) where T : ScreenView
        {
            var existingView = GetView<T>();
            existingView.Init(initParams);

            var atribute = existingView.GetAttribute();

            return Open<T>(atribute, existingView, directionForward);
        }

        public T ShowScreen<T>(bool directionForward) where T : ScreenView
        {
            return ShowScreen<T>(null, directionForward);
        }

        public ScreenView ShowScreen(Type screen, ScreenInitParams initParams = null)
        {
            // Looks up the ShowScreen<T>(ScreenInitParams) overload by its single parameter so a
            // runtime Type can stand in for T; MakeGenericMethod throws if screen does not derive
            // from ScreenView.
            var method = typeof(ScreenManager).GetMethod(nameof(ShowScreen), new[] { typeof(ScreenInitParams) });
            var generic = method.MakeGenericMethod(screen);
            var instance = generic.Invoke(this, new object[] { initParams });
            var result = Convert.ChangeType(instance, screen);

            return (ScreenView)result;
        }

        /// <summary>
        /// Lookup order is the current full screen (matched with is, so subclasses count), then an
        /// open popup of exactly T, then the cache by exact type, and finally a new instance from
        /// the container that is set up and cached.
        /// </summary>
        private ScreenView GetView<T>() where T : ScreenView
        {
            if (m_CurrentScreenItemView != null && m_CurrentScreenItemView.GetComponent<IScreenView>() is T)
            {
                // Reactivated so a reused current screen is visible even if it had been hidden
                // under a popup.
                m_CurrentScreenItemView.gameObject.Activate();
                return (T)m_CurrentScreenItemView.GetComponent<IScreenView>();
            }
            if (m_OpenedPopupDictionary.Count > 0)
            {
                var existingPopub = m_OpenedPopupDictionary.FirstOrDefault(x => x.GetType() == typeof(T));
                if (existingPopub != null)
                {
                    return (T)existingPopub.GetComponent<IScreenView>();
                }
            }
            var existingScreen = m_ScreenList.FirstOrDefault(x => x.GetType() == typeof(T));
            if (existingScreen == null)
            {
                var newScreen = (T)m_DiContainer.Resolve(typeof(T));
                SetupNewPrefab(newScreen);
                m_ScreenList.Add(newScreen);
                existingScreen = newScreen;
            }
            return (ScreenView)existingScreen;
        }        

        /// <summary>
        /// Open screen by type.
        /// </summary>
        /// <typeparam name="T">Referense of opened scene.</typeparam>
        /// <returns>Reference to gameobject with specified script.</returns>
        private T Open<T>(ViewAttribute atribute, ScreenView existingView, bool directionForward = true) where T : ScreenView
        {
            Log.Debug($"OpenScreen: {existingView.GetType()}");
            // Reopening the current full screen is a no-op.
            if (m_CurrentScreenItemView == existingView)
            {
                return (T)existingView;
            }
            // A popup already on top of the stack is also left as is.
            if (atribute.IsPopup && m_OpenedPopupDictionary.Any() && m_OpenedPopupDictionary.Last() == existingView)
            {
                return (T)existingView;
            }

            // A view counts as a popup if its attribute says so or its class name contains
            // "Popup", so SettingsPopup without IsPopup still takes this path and is later cast to
            // BasePopupScreen.
            if (atribute.IsPopup || existingView.GetType().Name.Contains("Popup"))
            {
                return OpenPopup<T>(existingView);
            }
            
            return OpenScreen<T>(existingView, directionForward);
        }

        /// <summary>
        /// Prepare prefab for play
        /// </summary>
        /// <param name="newView">reference to created view</param>
        private void SetupNewPrefab(ScreenView newView)
        {
            // Zero offsets below make the rect edges match its anchors, so the view fills its
            // anchored area of the canvas.
            newView.transform.SetParent(m_canvas.transform);

            newView.transform.localPosition = Vector3.zero;
            newView.transform.localScale = Vector3.one;

            var rect = newView.GetComponent<RectTransform>();
            rect.offsetMin = Vector2.zero;
            rect.offsetMax = Vector2.zero;

            // The handler reads _OnBackClick when it fires, so subscribers added later still get
            // back clicks from every view.
            newView._OnBackClick += delegate(object sender, EventArgs args) { _OnBackClick(sender, args); };
           
            // New views start hidden and are only shown when opened.
            newView.gameObject.Deactivate();
            newView.OnCreate();
        }

        /// <summary>
        /// Open popup screen element.
        /// </summary>
        /// <typeparam name="T">Refernece for type of popup script.</typeparam>
        /// <param name="screen">Reference of popup.</param>
        /// <returns>Reference to opened object.</returns>
        private T OpenPopup<T>(ScreenView screen)
        {
            // Prepare popup background
            if (m_popupBackground == null || !m_OpenedPopupDictionary.Any())
            {
                // The first popup of a stack renders a new background; popups stacked on top reuse
                // that same background.
                m_popupBackground = screen.RenderBackground();
            }
            else
            {
                screen.Background = m_popupBackground;
            }

            // Prepare screen
            screen.gameObject.Activate();
            // Last sibling is drawn above the other children of the canvas.
            screen.transform.SetAsLastSibling();
            if (m_CurrentScreenItemView != null && screen.GetAttribute().HideScreensUnder)
            {
                m_CurrentScreenItemView.gameObject.Deactivate();
            }
            // Raised before the popup is pushed, so CurrentScreen still returns the previous top
            // as the from value.
            ScreenChange(CurrentScreen, screen);

            // Animate popup
            var popup = screen.GetComponent<BasePopupScreen>();
            popup.FadeIn(() => PopupFadeInFinish<T>(screen));
            return (T)(screen.GetComponent<IScreenView>());
        }

        /// <summary>
        /// Runs when the fade-in finishes: the popup is added, or moved to the end if already
        /// present, so the list holds no duplicates and the newest popup is on top.
        /// </summary>
        private void PopupFadeInFinish<T>(ScreenView screen)
        {
            if (!m_OpenedPopupDictionary.Contains((BasePopupScreen)screen))
            {
                m_OpenedPopupDictionary.Add((BasePopupScreen)screen);
            }
            else
            {
                m_OpenedPopupDictionary.Remove((BasePopupScreen)screen);
                m_OpenedPopupDictionary.Add((BasePopupScreen)screen);
            }
        }

        /// <summary>
        /// Open screen depending on chosen FadeType.
        /// </summary>
        /// <typeparam name="T">Refernece for type of opened object.</typeparam>
        /// <param name="screen">Reference for object.</param>
        /// <returns>Reference to object with specified script.</returns>
        private T OpenScreen<T>(ScreenView screen, bool directionForward = true)
        {
            // Captured before m_CurrentScreenItemView changes, so listeners get the real previous
            // screen.
            var currentScreen = CurrentScreen;

            if (m_CurrentScreenItemView != null)
            {
                // The outgoing and incoming fades run together; the current-screen reference only
                // switches when the fade-out completes, and the change event fires when the
                // fade-in completes.
                FadeOut(m_CurrentScreenItemView, directionForward, () => { m_CurrentScreenItemView = screen; });
                FadeIn(screen, directionForward, () => { ScreenChange(currentScreen, screen); });
            }
            else
            {
                // With no previous screen the reference switches immediately and From in the
                // change event is whatever was current before, possibly null.
                m_CurrentScreenItemView = screen;
                FadeIn(screen, directionForward, () => { ScreenChange(currentScreen, screen); });
            }
            return (T)(screen.GetComponent<IScreenView>());
        }

        private void FadeOut(ScreenView screen, bool directionForward = true, Action onCompete = null)
        {
            // IsSubclassOf is false for the class itself, so a view whose exact type is
            // FadeableScreenView takes the instant path.
            if (screen.GetType().IsSubclassOf(typeof(FadeableScreenView)))
            {
                var fadeableScreen = screen as FadeableScreenView;
                fadeableScreen.FadeOut(directionForward, onCompete);
            }
            else
            {
                // Non-fadeable views switch instantly and run the callback synchronously.
                screen.gameObject.Deactivate();
                if (onCompete != null)
                {
                    onCompete.Invoke();
                }
            }
        }

        private void FadeIn(ScreenView screen, bool directionForward = true, Action onCompete = null)
        {
            if (screen.GetType().IsSubclassOf(typeof(FadeableScreenView)))
            {
                var fadeableScreen = screen as FadeableScreenView;
                fadeableScreen.FadeIn(directionForward, onCompete);
            }
            else
            {
                screen.gameObject.Activate();
                if (onCompete != null)
                {
                    onCompete.Invoke();
                }
            }
        }

        private void ScreenChange(ScreenView from, ScreenView to)
        {
            if (OnScreenChange != null)
            {
                OnScreenChange.Invoke(this, new ScreenChangeArgs() { From = from, To = to });
            }
        }

        public ScreenView GetCurrentOpenedScreen()
        {
            // The top popup wins; with no popups the full screen is returned, which may be null.
            return m_OpenedPopupDictionary.Any() ? (ScreenView)m_OpenedPopupDictionary.Last() : m_CurrentScreenItemView;
        }

        /// <summary>
        /// Closing all popups an return to default screen.
        /// </summary>
        public void CloseAllPopups()
        {
            // Popups under the top are deactivated and removed at once without animation; only the
            // top one fades out before OnPopupClosed restores the screen below.
            if (m_OpenedPopupDictionary.Any())
            {
                var last = m_OpenedPopupDictionary.Last();
                // ToList copies the matches so removing items inside the loop does not disturb the
                // enumeration.
                foreach (var item in m_OpenedPopupDictionary.Where(x => x != last).ToList())
                {
                    item.gameObject.Deactivate();
                    m_OpenedPopupDictionary.Remove(item);
                }

                last.FadeOut(() =>
                {
                    last.gameObject.Deactivate();
                    m_OpenedPopupDictionary.Remove(last);
                    // Restores whatever is now on top and notifies listeners.
                    OnPopupClosed();
                });
            }
        }

        public void CloseLastPopup()
        {
            if (m_OpenedPopupDictionary.Count > 0)
            {
                var last = m_OpenedPopupDictionary.Last();
                ProcessClosePopup(last);
            }
        }

        public void ClosePopup<T>() where T : ScreenView
        {
            // Matches the exact type or a subclass and closes the first match, which is the
            // earliest opened; ClosePopup(Type) below matches the exact type only.
            if (m_OpenedPopupDictionary.Any(x => x.GetType() == typeof(T) || x.GetType().IsSubclassOf(typeof(T))))
            {
                var popup = m_OpenedPopupDictionary.First(x => x.GetType() == typeof(T) || x.GetType().IsSubclassOf(typeof(T)));
                ProcessClosePopup(popup);
            }
        }

        public void ClosePopup(Type type)
        {
            Log.Debug("Closing popup " + type);

            if (m_OpenedPopupDictionary.Any(x => x.GetType() == type))
            {
                var popup = m_OpenedPopupDictionary.First(x => x.GetType() == type);
                ProcessClosePopup(popup);
            }
        }

        private void ProcessClosePopup(BasePopupScreen last)
        {
            Log.Debug("Closing pupup " + last);
            // The popup stays in the list until its fade-out finishes, so it remains the current
            // screen during the animation.
            last.FadeOut(() =>
            {
                last.gameObject.Deactivate();
                m_OpenedPopupDictionary.Remove(last);
                OnPopupClosed();
            });
        }

        /// <summary>
        /// Runs after the closed popup is removed and reactivates the new top: the last remaining
        /// popup, or the full screen when the stack is empty.
        /// </summary>
        private void OnPopupClosed()
        {
            ScreenView from = CurrentScreen;
         
            if (m_OpenedPopupDictionary.Count > 0)
            {
                var last = (BasePopupScreen)m_OpenedPopupDictionary.Last();
                last.gameObject.Activate();
                ScreenChange(from, last);
                
            }
            else if (m_CurrentScreenItemView != null)
            {
                m_CurrentScreenItemView.gameObject.Activate();
                ScreenChange(from, m_CurrentScreenItemView);
            }
        }

        private void Update()
        {
            // Escape is polled every frame and ignored while PreventEscapeClick is set.
            if (!PreventEscapeClick)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    NavigationBackClicked();
                }
            }
        }

        private void NavigationBackClicked()
        {
            // Back goes to the topmost popup first and to the full screen only when no popup is
            // open.
            if (m_OpenedPopupDictionary.Count > 0)
            {
                var popup = (BasePopupScreen)m_OpenedPopupDictionary.Last();
                popup.Back();
            }
            else if (m_CurrentScreenItemView != null)
            {
                m_CurrentScreenItemView.Back();
            }
        }

        public Color GetFadeColor(float alfa = 1f)
        {
            // Keeps the configured RGB and replaces only alpha, so alfa 0.5 gives the fade color
            // at half opacity.
            return new Color(FadeColor.r, FadeColor.g, FadeColor.b, alfa);
        }
    }

    /// <summary>
    /// Payload of OnScreenChange; From can be null when the first screen opens.
    /// </summary>
    public class ScreenChangeArgs
    {
        public ScreenView From;
        public ScreenView To;
    }
}

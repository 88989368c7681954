/*
 * Screen navigation contract that exposes the current screen, the fade style, the canvas, and
 * active and escape-blocking flags. Screens are shown by generic type, by Type, or after a delay,
 * with optional init parameters and a direction flag. Popups can be closed all at once, last
 * first, or by type. Events report back clicks, preload completion and screen changes.
 */
using UnityEngine;
using System;
using Nordedor.Framework.ScreenManager.Base;
using Nordedor.Framework.ScreenManager.GenericPopup;

namespace Nordedor.Framework.ScreenManager
{
    public interface IScreenManager
    {
        ScreenView CurrentScreen { get; }
        FadeType FadeType { get; }
        Canvas Canvas { get; }
        bool Active { get; set; }
        bool PreventEscapeClick { get; set; }

        event EventHandler<EventArgs> _OnBackClick;
        event EventHandler _OnPreloadFinished;
        event EventHandler<ScreenChangeArgs> OnScreenChange;

        /// <summary>
        /// initParams defaults to null, so a screen can be shown with no parameters; T must derive
        /// from ScreenView.
        /// </summary>
        T ShowScreen<T>(ScreenInitParams initParams = null) where T : ScreenView;
        /// <summary>
        /// Returns a T even though showing is delayed by the float delay.
        /// </summary>
        T ShowScreenDelayed<T>(float delay, ScreenInitParams initParams = null) where T : ScreenView;
        T ShowScreen<T>(ScreenInitParams initParams, bool directionForward) where T : ScreenView;
        /// <summary>
        /// Overload for a direction change with no init parameters.
        /// </summary>
        T ShowScreen<T>(bool directionForward) where T : ScreenView;


        /// <summary>
        /// Non-generic form for when the screen type is only known as a runtime Type; it returns
        /// the base ScreenView.
        /// </summary>
        ScreenView ShowScreen(Type screen, ScreenInitParams initParams = null);

        /// <summary>
        /// alfa defaults to 1f, which is fully opaque in Unity's 0–1 color range.
        /// </summary>
        Color GetFadeColor(float alfa = 1f);

        void CloseAllPopups();

        void CloseLastPopup();

        void ClosePopup<T>() where T : ScreenView;

        void ClosePopup(Type type);

    }
}

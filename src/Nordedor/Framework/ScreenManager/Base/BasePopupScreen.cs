/*
 * Base popup view that closes itself through the screen manager and animates in and out by fading
 * its background image while scaling its panel. FadeIn snaps the background alpha and panel scale
 * to zero before tweening them up; FadeOut tweens both down. Either method runs the optional
 * callback when the panel tween completes, not the fade.
 */
using DG.Tweening;
using UnityEngine.EventSystems;
using System;
using Nordedor.Framework.ScreenManager.Base;
using Nordedor.Framework.ScreenManager;
using UnityEngine;

namespace Nordedor.Framework.ScreenManager.Base
{
	public class BasePopupScreen : ScreenView
	{
		public GameObject _Panel;

		public override void Back()
		{
			_screenManager.ClosePopup(GetType());
		}

		/// <summary>
		/// Closes the topmost popup only when the pointer is not over an EventSystem object, so
		/// taps on UI inside the popup don't close it.
		/// </summary>
		public void ColiderHide()
		{
			if (!EventSystem.current.IsPointerOverGameObject())
				_screenManager.CloseLastPopup();
		}

		public void FadeIn(Action onCompete = null)
		{
			if (_BackgroundImage == null)
				_BackgroundImage = GetComponent<UnityEngine.UI.Image>();

			_BackgroundImage.DOFade(0, 0);
			_BackgroundImage.DOFade(1, 0.3f);

			_Panel.transform.localScale = Vector3.zero;
			_Panel.transform.DOScale(1, 0.45f).SetEase(Ease.OutBack).OnComplete(() => { if (onCompete != null) onCompete(); });
		}

		public void FadeOut(Action onCompete = null)
		{
			if (_BackgroundImage == null)
				_BackgroundImage = GetComponent<UnityEngine.UI.Image>();

			_BackgroundImage.DOFade(0, 0.6f);

			_Panel.transform.DOScale(0, 0.3f).OnComplete(() => { if (onCompete != null) onCompete(); });
		}
	}
}

/*
 * Screen base that shows and hides a view using one of two transitions, chosen by the screen
 * manager's FadeType: a canvas-wide horizontal slide or a cover image fading. Each public call
 * first raises a static event shared by every instance, then dispatches. The object is activated
 * when a fade-in starts and deactivated when a fade-out ends. _Faded becomes true after a fade-out
 * and false after a fade-in. If FadeType matches neither value, nothing animates and the callback
 * never runs.
 */
using System;
using DG.Tweening;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.ScreenManager.Base;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.ScreenManager.GenericPopup;
using UnityEngine;
using UnityEngine.UI;

namespace Nordedor.Framework.ScreenManager.Base
{
	public class FadeableScreenView : ScreenView
	{
		private static float FadeTime = 0.4f;
		public Image _FadeInBlack;
		protected bool _Faded = false;

		private static EventHandler<ScreenView> OnFadeOut;

		private static EventHandler<ScreenView> OnFadeIn;

		public void FadeIn(bool directionForward = true, Action onCompete = null)
		{
			if (OnFadeIn != null)
				OnFadeIn(this, this);
			if (_screenManager.FadeType == FadeType.ImageFade)
				FadeInImage(onCompete);
			if (_screenManager.FadeType == FadeType.MoveScreen)
				FadeInMove(directionForward, onCompete);
		}

		private void FadeInMove(bool directionForward, Action onCompete)
		{
			_FadeInBlack.enabled = true;
			_FadeInBlack.color = _screenManager.GetFadeColor(0f);
			gameObject.Activate();
			// Starts one canvas width off-screen, to the right when moving forward and to the left
			// otherwise, then slides to x = 0 over FadeTime (0.4 s).
			transform.localPosition = new Vector3(directionForward ? _screenManager.Canvas.GetComponent<RectTransform>().rect.width : -_screenManager.Canvas.GetComponent<RectTransform>().rect.width, 0);
			transform.DOLocalMoveX(0f, FadeTime).SetEase(Ease.OutSine).OnComplete(() =>
				{
					_FadeInBlack.enabled = false;
					_Faded = false;
				});

			// In this path the callback runs immediately, before the slide finishes, unlike the
			// image path.
			if (onCompete != null)
				onCompete();
		}

		private void FadeInImage(Action onCompete)
		{
			transform.localPosition = Vector3.zero;
			_FadeInBlack.enabled = true;
			_FadeInBlack.color = _screenManager.GetFadeColor(1f);
			gameObject.Activate();
			// Holds the opaque cover for 0.3 s, then fades it out over 0.2 s, so the callback
			// fires about 0.5 s after the call.
			DOTween.Sequence().AppendInterval(FadeTime - 0.1f).Append(_FadeInBlack.DOFade(0f, FadeTime / 2f).SetEase(Ease.OutSine))
				.AppendCallback(() =>
					{
						_Faded = false;
						_FadeInBlack.enabled = false;
						if (onCompete != null)
							onCompete();
					});
		}

		public void FadeOut(bool directionForward = true, Action onCompete = null)
		{
			if (OnFadeOut != null)
				OnFadeOut(this, this);

			if (_screenManager.FadeType == FadeType.ImageFade)
				FadeOutImage(onCompete);

			if (_screenManager.FadeType == FadeType.MoveScreen)
				FadeOutMove(directionForward, onCompete);
		}


		private void FadeOutMove(bool directionForward, Action onCompete)
		{
			_FadeInBlack.enabled = true;
			_FadeInBlack.color = _screenManager.GetFadeColor(0f);
			transform.localPosition = Vector3.zero;
			// Slides one canvas width out, to the left when moving forward and to the right
			// otherwise. A forward transition thus exits left while the incoming FadeInMove enters
			// from the right.
			transform.DOLocalMoveX(directionForward ? -_screenManager.Canvas.GetComponent<RectTransform>().rect.width : _screenManager.Canvas.GetComponent<RectTransform>().rect.width, FadeTime).SetEase(Ease.OutSine).OnComplete(() =>
				{
					_Faded = true;
					_FadeInBlack.enabled = false;
					gameObject.Deactivate();
					if (onCompete != null)
						onCompete();
				});
		}

		private void FadeOutImage(Action onCompete)
		{
			transform.localPosition = Vector3.zero;
			_FadeInBlack.enabled = true;
			_FadeInBlack.color = _screenManager.GetFadeColor(0f);
			// Fades the cover from transparent to opaque over 0.4 s, and deactivates the view only
			// once it is fully covered.
			_FadeInBlack.DOFade(1f, FadeTime).SetEase(Ease.OutSine).OnComplete(() =>
				{
					gameObject.Deactivate();
					_Faded = true;
					if (onCompete != null)
						onCompete();
				});
		}
	}
}

/*
 * Keeps a row of navigation buttons in step with the screen manager. Clicking a button closes
 * popups and shows that button's screen. Every screen change disables the button for the shown
 * screen and enables the rest, with ActiveIndex marking the current tab in Navigators. The panel
 * also squeezes horizontally out of view for screens listed in PanelHideScreens and back in for
 * all others.
 */
using System;
using System.Linq;
using DG.Tweening;
using Nordedor.Framework.Core.Logging;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.ScreenManager.Base;
using UnityEngine;
using Zenject;

namespace _Scripts.UI.Navigation
{
	public class NavigationPanel : MonoBehaviour
	{
		public ScreenView[] PanelHideScreens;
		public NavigationItem[] Navigators;
		public int ActiveIndex;
		/// <summary>
		/// Starts false, so the first Show after a screen change always runs its scale-in tween.
		/// </summary>
		private bool visible;
		[Inject] private IScreenManager screenManager;
		private void Start()
		{
			foreach (var i in Navigators)
			{
				var button = i;
				i.Button.onClick.AddListener(() => NavigationClick(button));
			}

			Navigators[ActiveIndex].Button.interactable = false;
			
		}

		private void OnEnable()
		{
			screenManager.OnScreenChange += ScreenChange;
		}
		private void OnDisable()
		{
			screenManager.OnScreenChange -= ScreenChange;
		}

		public void RefreshNavigators()
		{
			foreach (var nav in Navigators)
			{
				nav.Button.gameObject.SetActive(nav.Unlocked);
			}
		}

		private void ScreenChange(object sender, ScreenChangeArgs e)
		{
			// Matches exact runtime types, so a subclass of a listed screen does not hide the
			// panel, unlike the IsInstanceOfType checks below.
			if (PanelHideScreens.Select(x => x.GetType()).Contains(e.To.GetType()))
			{
				Hide();
			}
			else
			{
				Show();
			}

			// When no navigator owns the new screen, button states and ActiveIndex stay as they
			// were.
			if (Navigators.Any(x => x.Screen.Type.IsInstanceOfType(e.To)))
			{
				for (int i = 0; i < Navigators.Length; i++)
				{
					var nav = Navigators[i];
					if (nav.Screen.Type.IsInstanceOfType(e.To))
					{
						nav.Button.interactable = false;
						ActiveIndex = i;
					}
					else
					{
						nav.Button.interactable = true;
					}
				}
			}
			Log.Debug($"NAVIGATOR screen change to {e}");
		}

		public void NavigationClick(NavigationItem buton)
		{
			// The button's sibling position is used as the Navigators index, so the buttons must
			// sit under one parent in the same order as the array.
			var index = buton.Button.transform.GetSiblingIndex();
			Navigators[ActiveIndex].Button.interactable = true;
			// Clicking the already active button only makes it interactable again and does not
			// navigate.
			if (ActiveIndex != index)
			{
				ActiveIndex = index;
				Navigators[ActiveIndex].Button.interactable = false;
				Navigate(ActiveIndex);
			}
		}

		private void Navigate(int activeIndex)
		{
			Log.Debug($"NAVIGATORNavigating to {Navigators[activeIndex].Screen.Type}");
			screenManager.CloseAllPopups();
			screenManager.ShowScreen(Navigators[activeIndex].Screen.Type, null);
		}

		public void Hide()
		{
			if (visible)
			{
				// Killing running tweens first lets a Hide interrupt an unfinished Show, and the
				// reverse, without two scale tweens fighting.
				transform.DOKill();
				transform.DOScaleX(0,.1f).SetEase(Ease.InOutSine);
				visible = false;
			}
		}

		public void Show()
		{
			if (!visible)
			{
				transform.DOKill();
				transform.DOScaleX(1, .1f).SetEase(Ease.InOutSine);
				visible = true;
			}
		}
	}
}

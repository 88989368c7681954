/*
 * Screen that shows a no-internet panel and stops its coroutines while offline, and calls the
 * subclass's RefreshConnection when the connection returns. Init applies the checker's current
 * status once. Start subscribes to the checker's static status event for later changes.
 */
using Nordedor.Framework.Components;
using Nordedor.Framework.ScreenManager.Base;
using Nordedor.Framework.ScreenManager;
using UnityEngine;

namespace Nordedor.Framework.ScreenManager.Base
{
	public abstract class InternetMandatoryScreenView : FadeableScreenView
	{
		public GameObject _NoInternetPanel;

		public abstract void RefreshConnection();

		public override void Init(params object[] initParams)
		{
			base.Init(initParams);
			_NoInternetPanel.SetActive(!Core.Singleton.SingletonMono<InternetChecker>.Instance.IsInternetAvailable);
			if (!Core.Singleton.SingletonMono<InternetChecker>.Instance.IsInternetAvailable)
				StopAllCoroutines();
		}

		protected void Start()
        {
			InternetChecker.CHANGE_STATUS += InstanceOnChangeStatus;
            Nordedor.Framework.Core.Logging.Log.Debug("Check internet set");
		}

		private void InstanceOnChangeStatus(object sender, bool e)
		{
			// A destroyed Unity object compares equal to null. The handler therefore unsubscribes
			// itself from the static event instead of touching a dead view.
			if (this == null)
			{
				InternetChecker.CHANGE_STATUS -= InstanceOnChangeStatus;
				return;
			}
            CheckInternet(e);
		}

		public void CheckInternet(bool internetAvaliable)
		{
			_NoInternetPanel.SetActive(!internetAvaliable);
			if (!internetAvaliable)
				StopAllCoroutines();
			else
				RefreshConnection();
		}
	}
}

/*
 * Class attribute giving a view's prefab path and whether it is a popup that hides the screens
 * beneath it; ScreenView.GetAttribute reads it from the view's type.
 */
using System;

namespace Nordedor.Framework.ScreenManager
{
	[AttributeUsage(AttributeTargets.Class)]
	public class ViewAttribute : Attribute
	{
		private string m_Prefab;

		public bool IsPopup;

		public bool HideScreensUnder;

		public ViewAttribute(string prefab, bool isPopup = false, bool hideScreensUnder = true, bool persistent = false, bool isModal = false, bool closePrevious = false, bool keepInMemory = false, bool animate = false)
		{
			this.m_Prefab = prefab;
			this.IsPopup = isPopup;
			this.HideScreensUnder = hideScreensUnder;
		}

		public string PrefabPath()
		{
			return this.m_Prefab;
		}
	}
}

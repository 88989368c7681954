/*
 * Plain description of a generic popup that is applied in one call. Setup sets the type first,
 * because SetType hides all optional elements. It then applies only non-empty texts and a non-null
 * icon, so omitted parts stay hidden. It returns the same popup for further chaining.
 */
using System;
using UnityEngine;

namespace Nordedor.Framework.ScreenManager.GenericPopup
{
	public class GenericPopupSetup
	{
		public GenericPopupType Type;

		public string Caption;

		public string Description;

		public string ConfirmButtonCaption;

		public string Confirm2ButtonCaption;

		public Sprite icon;

		public GenericPopup Setup(GenericPopup popup)
		{
			popup.SetType(Type);

			if (!String.IsNullOrEmpty(Caption))
				popup.SetCaption(Caption);

			if (!String.IsNullOrEmpty(Description))
				popup.SetDescription(Description);

			if (!String.IsNullOrEmpty(ConfirmButtonCaption))
				popup.SetConfirmButtonCaption(ConfirmButtonCaption);

			if (!String.IsNullOrEmpty(Confirm2ButtonCaption))
				popup.SetSecondConfirmButtonCaption(Confirm2ButtonCaption);

			if (icon != null)
				popup.SetIcon(icon);

			return popup;
		}
	}
}

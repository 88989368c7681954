/*
 * Configurable message popup whose texts, icon, visible buttons and callbacks are set through
 * chainable setters. Init resets all three callbacks to no-ops and reapplies the serialized Type,
 * so any setters must be called after Init or they are lost. SetType hides every optional element
 * and then shows the buttons for the chosen layout. Captions, description and icon appear only
 * when their setters run. A click runs the matching callback and then closes the topmost popup
 * through the screen manager. Confirm clicks skip closing after SetConfirmClose(false), while
 * decline, Back and rate-us always close.
 */
using UnityEngine.UI;
using System;
using Nordedor.Framework.ScreenManager.Base;
using Nordedor.Framework.ScreenManager;
using UnityEngine;

namespace Nordedor.Framework.ScreenManager.GenericPopup
{
	public class GenericPopup : BasePopupScreen
	{
		public Action CONFIRM_ACTION = () => { };
		public Action CONFIRM_2_ACTION = () => { };
		public Action DECLINE_ACTION = () => { };

		public GenericPopupType Type;

		public Text Caption;

		public Text Description;

		public Image Icon;

		public Text ConfirmButtonCaption;

		public Text Confirm2ButtonCaption;

		public Text YesButtonButtonCaption;

		public Text NoButtonButtonCaption;

		public Button YesButton;

		public Button NoButton;

		public Button ConfirmButton;

		public Button Confirm2Button;

		public Button RateUsButton;

		private bool m_confirmClose = true;

		/// <summary>
		/// Yes and Confirm share the first confirm callback. The null checks let a prefab omit any
		/// button.
		/// </summary>
		protected override void Start()
		{
			base.Start();

			if (YesButton)
			{
				YesButton.onClick.AddListener(Confirm1ActionClick);
			}

			if (NoButton)
			{
				NoButton.onClick.AddListener(DeclineActionClick);
			}

			if (ConfirmButton)
			{
				ConfirmButton.onClick.AddListener(Confirm1ActionClick);
			}

			if (Confirm2Button)
			{
				Confirm2Button.onClick.AddListener(Confirm2ActionClick);
			}

			if (RateUsButton)
			{
				RateUsButton.onClick.AddListener(RateUsClick);
			}
		}

		public override void Back()
		{
			// Back is treated as a decline: it runs the decline callback and closes the topmost
			// popup, instead of the base behaviour of closing by type.
			DECLINE_ACTION();
			_screenManager.CloseLastPopup();
		}

		public override void Init(ScreenInitParams initParams)
		{
			base.Init(initParams);
			CONFIRM_ACTION = () => { };
			CONFIRM_2_ACTION = () => { };
			DECLINE_ACTION = () => { };
			SetType(Type);
		}

		/// <summary>
		/// Each call resets m_confirmClose to true, so SetConfirmClose must come after SetType.
		/// </summary>
		public GenericPopup SetType(GenericPopupType type)
		{
			if (Caption)
				Caption.gameObject.SetActive(false);

			if (Description)
				Description.gameObject.SetActive(false);

			if (Icon)
				Icon.gameObject.SetActive(false);

			if (YesButton)
				YesButton.gameObject.SetActive(false);

			if (NoButton)
				NoButton.gameObject.SetActive(false);

			if (ConfirmButton)
				ConfirmButton.gameObject.SetActive(false);

			if (Confirm2Button)
				Confirm2Button.gameObject.SetActive(false);

			if (RateUsButton)
				RateUsButton.gameObject.SetActive(false);

			Type = type;

			if (type == GenericPopupType.Ok)
			{
				if (ConfirmButton)
					ConfirmButton.gameObject.SetActive(true);
			}
			else if (type == GenericPopupType.YesNo)
			{
				// The Yes/No captions are rewritten on every call, so custom captions from an
				// earlier use don't carry over.
				if (YesButton)
					YesButton.gameObject.SetActive(true);

				if (YesButtonButtonCaption)
					YesButtonButtonCaption.text = "Yes";

				if (NoButton)
					NoButton.gameObject.SetActive(true);

				if (NoButtonButtonCaption)
					NoButtonButtonCaption.text = "No";
			}
			else if (type == GenericPopupType.RateUs)
			{
				if (RateUsButton)
					RateUsButton.gameObject.SetActive(true);
			}
			else if (type == GenericPopupType.TwoActions)
			{
				if (ConfirmButton)
					ConfirmButton.gameObject.SetActive(true);

				if (Confirm2Button)
					Confirm2Button.gameObject.SetActive(true);
			}

			// behavior if confirm closes popup or not
			m_confirmClose = true;
			return this;
		}

		/// <summary>
		/// Requires Caption to be assigned. The setter re-shows it even though SetType hid it.
		/// </summary>
		public GenericPopup SetCaption(string caption)
		{
			this.Caption.gameObject.SetActive(true);
			this.Caption.text = caption;
			return this;
		}

		public GenericPopup SetConfirmClose(bool close)
		{
			m_confirmClose = close;
			return this;
		}

		public GenericPopup SetDescription(string description)
		{
			this.Description.gameObject.SetActive(true);
			this.Description.text = description;
			return this;
		}

		/// <summary>
		/// In the YesNo layout the confirm caption goes to the Yes button; in every other layout it
		/// goes to the Confirm button.
		/// </summary>
		public GenericPopup SetConfirmButtonCaption(string caption)
		{
			if (ConfirmButtonCaption && Type != GenericPopupType.YesNo)
			{
				ConfirmButtonCaption.text = caption;
			}

			if (YesButtonButtonCaption && Type == GenericPopupType.YesNo)
			{
				YesButtonButtonCaption.text = caption;
			}
			return this;
		}

		public GenericPopup SetDeclineButtonCaption(string caption)
		{
			if (NoButtonButtonCaption)
			{
				NoButtonButtonCaption.text = caption;
			}
			return this;
		}

		/// <summary>
		/// Requires Confirm2ButtonCaption to be assigned.
		/// </summary>
		public GenericPopup SetSecondConfirmButtonCaption(string caption)
		{
			Confirm2ButtonCaption.text = caption;
			return this;
		}

		public GenericPopup SetIcon(Sprite icon)
		{
			this.Icon.gameObject.SetActive(true);
			this.Icon.sprite = icon;
			return this;
		}

		/// <summary>
		/// The action must be non-null, because clicks invoke it without a check; the same holds
		/// for the other two action setters.
		/// </summary>
		public GenericPopup SetConfirmAction(Action action)
		{
			this.CONFIRM_ACTION = action;
			return this;
		}

		public GenericPopup SetSecondConfirmAction(Action action)
		{
			this.CONFIRM_2_ACTION = action;
			return this;
		}

		public GenericPopup SetDeclineAction(Action action)
		{
			this.DECLINE_ACTION = action;
			return this;
		}

		public void Confirm1ActionClick()
		{
			CONFIRM_ACTION();
			if (m_confirmClose)
				_screenManager.CloseLastPopup();
		}

		public void Confirm2ActionClick()
		{
			CONFIRM_2_ACTION();
			if (m_confirmClose)
				_screenManager.CloseLastPopup();
		}

		public void DeclineActionClick()
		{
			DECLINE_ACTION();
			_screenManager.CloseLastPopup();
		}

		/// <summary>
		/// Reports the click to the rate-us mediator, then opens the Google Play listing built from
		/// this app's own identifier before closing.
		/// </summary>
		public void RateUsClick()
		{
            RateUsMediator.Instance.RateClicked();
			Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
			_screenManager.CloseLastPopup();
		}
	}
}

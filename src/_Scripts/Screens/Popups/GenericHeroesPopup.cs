/*
 * A configurable message popup with a caption, an optional description and icon, and Ok or Yes/No
 * buttons. WithParams must be called first: its deferred Init hides every element and clears both
 * actions, after which SetType and the other setters activate only the parts asked for. Confirm
 * and decline clicks run their actions before closing.
 */
using System;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.ScreenManager.Base;
using Nordedor.Framework.ScreenManager.GenericPopup;
using TMPro;
using UnityEngine.UI;

namespace _Scripts.Screens.Popups
{
    [View("GenericHeroesPopup", keepInMemory: true)]
    public class GenericHeroesPopup : BasePopupScreen
    {
        /// <summary>
        /// Set by SetType; Ok shows only the confirm button, YesNo shows yes and no, and any other
        /// value shows no button.
        /// </summary>
        public GenericPopupType Type;
        public TextMeshProUGUI Caption;
        public TextMeshProUGUI Description;
        public Image Icon;
        public Button YesButton;
        public Button NoButton;
        public Button ConfirmButton;

        /// <summary>
        /// Multicast: each SetConfirmAction or SetDeclineAction call adds another handler, and all
        /// of them run in the order added.
        /// </summary>
        private Action Confirm;
        private Action Decline;

        public GenericHeroesPopup WithParams(GenericPopupType type, string caption)
        {
            EnsureAfterStartRun(() =>
            {
                Init();
                SetType(type);
                Caption.gameObject.Activate();
                Caption.text = caption;
            });
            return this;
        }


        public GenericHeroesPopup SetDescription(string description)
        {
            EnsureAfterStartRun(() =>
            {
                Description.gameObject.Activate();
                Description.text = description;
            });
            return this;
        }

        public GenericHeroesPopup SetIcon(UnityEngine.Sprite icon)
        {
            EnsureAfterStartRun(() =>
            {
                Icon.gameObject.Activate();
                Icon.sprite = icon;
            });
            return this;
        }

        public GenericHeroesPopup SetConfirmAction(Action action)
        {
            EnsureAfterStartRun(() =>
            {
                Confirm += action;
            });
            return this;
        }

        public GenericHeroesPopup SetDeclineAction(Action action)
        {
            EnsureAfterStartRun(() =>
            {
                Decline += action;
            });
            return this;
        }

        public void Confirm1ActionClick()
        {
            Confirm?.Invoke();
            // Closes this popup, not one that the action opened (the battle's result after leaving).
            _screenManager.ClosePopup(GetType());
        }

        public void DeclineActionClick()
        {
            Decline?.Invoke();
            // Closes whichever popup is currently last, unlike the confirm path, which closes by
            // this popup's type.
            _screenManager.CloseLastPopup();
        }

        private void Init()
        {
            // Unity's bool check skips any element left unassigned in this popup's layout.
            if(Caption) Caption.gameObject.Deactivate();
            if(Description) Description.gameObject.Deactivate();
            if(Icon) Icon.gameObject.Deactivate();
            if(YesButton) YesButton.gameObject.Deactivate();
            if(NoButton) NoButton.gameObject.Deactivate();
            if(ConfirmButton) ConfirmButton.gameObject.Deactivate();
            // Clearing here drops actions from an earlier showing, since the popup is kept in
            // memory.
            Confirm = null;
            Decline = null;
        }

        private void SetType(GenericPopupType type)
        {
            Type = type;
            if (type == GenericPopupType.Ok)
            {
                if(ConfirmButton)ConfirmButton.gameObject.Activate();
            }
            else if (type == GenericPopupType.YesNo)
            {
                if(YesButton)YesButton.gameObject.Activate();
                if(NoButton)NoButton.gameObject.Activate();
            }
        }
    }
}

/*
 * Tutorial step that points the guide at the card info popup's close button while anchoring the
 * description to the unit upgrade button. A click on the target completes the step, then sends a
 * submit event to the close button so the popup handles it as a normal press.
 */
using _Scripts.Screens;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.TutorialManager;
using Nordedor.Framework.TutorialManager.OnBoarding;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Tutorial.CardInfoScreen
{
    public class UnitInfoCloseTutorialStep : TutorialStep
    {
        public override void StartStep(ScreenView triggerScreen, OnBoardingGuidePrefab onBoardingGuide,Nordedor.Framework.TutorialManager.Tutorial tutorial)
        {
            base.StartStep(triggerScreen, onBoardingGuide,tutorial);
            var mainScreen = (_Scripts.Screens.Popups.CardInfoPopup) triggerScreen;
            SetTarget(mainScreen.CloseButton.GetComponent<RectTransform>());
            SetDescription(onBoardingGuide, mainScreen.CardDetailPanel.UnitDetails.UpgradeDetails.UpgradeButton.gameObject);
        }

        protected override void OnTargetClick(object sender, RectTransform e)
        {
            var mainScreen = (_Scripts.Screens.Popups.CardInfoPopup) triggerScreen;
            Complete();
            // Complete runs first, so the step is finished before the close button's submit
            // handlers act on the popup.
            ExecuteEvents.Execute(mainScreen.CloseButton.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.submitHandler);
        }
    }
}

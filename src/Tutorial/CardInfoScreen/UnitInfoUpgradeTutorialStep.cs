/*
 * Tutorial step that points the guide at the unit upgrade button in the card info popup, anchoring
 * both the highlight and the description to that button. StartStep casts the trigger screen to
 * CardInfoPopup, so it must be started from that popup.
 */
using _Scripts.Screens;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.TutorialManager;
using Nordedor.Framework.TutorialManager.OnBoarding;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Tutorial.CardInfoScreen
{
    public class UnitInfoUpgradeTutorialStep : TutorialStep
    {
        public override void StartStep(ScreenView triggerScreen, OnBoardingGuidePrefab onBoardingGuide,Nordedor.Framework.TutorialManager.Tutorial tutorial)
        {
            base.StartStep(triggerScreen, onBoardingGuide,tutorial);
            var mainScreen = (_Scripts.Screens.Popups.CardInfoPopup) triggerScreen;
            SetTarget(mainScreen.CardDetailPanel.UnitDetails.UpgradeDetails.UpgradeButton.GetComponent<RectTransform>());
            SetDescription(onBoardingGuide, mainScreen.CardDetailPanel.UnitDetails.UpgradeDetails.UpgradeButton.gameObject);
        }

        protected override void OnTargetClick(object sender, RectTransform e)
        {
            var mainScreen = (_Scripts.Screens.Popups.CardInfoPopup) triggerScreen;
            Complete();
            // After completing, a submit event is sent to the upgrade button so its own handlers
            // perform the upgrade as if the player had pressed it.
            ExecuteEvents.Execute(mainScreen.CardDetailPanel.UnitDetails.UpgradeDetails.UpgradeButton.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.submitHandler);
        }
    }
}

/*
 * Tutorial step that points the guide at the main menu's battle button and, when that target is
 * clicked, triggers the button itself. StartStep casts the trigger screen to MainMenuScreen, so
 * the step must be started from that screen or the cast throws.
 */
using _Scripts.Screens;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.TutorialManager;
using Nordedor.Framework.TutorialManager.OnBoarding;
using Tutorial.CardInfoScreen;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Tutorial.BattleScreen
{
    public class BattleButtonGuideTutorialStep : TutorialStep
    {
        public override void StartStep(ScreenView triggerScreen, OnBoardingGuidePrefab onBoardingGuide,Nordedor.Framework.TutorialManager.Tutorial tutorial)
        {
            base.StartStep(triggerScreen, onBoardingGuide,tutorial);
            var mainScreen = (MainMenuScreen) triggerScreen;
            SetTarget(mainScreen.BattleButton.GetComponent<RectTransform>());
            SetDescription(onBoardingGuide, mainScreen.BattleButton.gameObject);
        }       

        protected override void OnTargetClick(object sender, RectTransform e)
        {
            var mainScreen = (MainMenuScreen) triggerScreen;
            // Runs the button's listeners as if it had been pressed; this happens before Complete
            // so the step ends after the battle action has started.
            mainScreen.BattleButton.onClick.Invoke();
            Complete();
            // Sends a submit event to the button's grandparent object, so submit handlers on that
            // container run as well as the button's onClick listeners.
            ExecuteEvents.Execute(mainScreen.BattleButton.transform.parent.parent.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.submitHandler);
        }
    }
}

/*
 * Tutorial step that points the guide at the first chest slot on the main menu and completes when
 * that slot is clicked. StartStep defers the setup through mainScreen.Execute, so the target,
 * description and masks are only set once that callback runs. The masks keep the chest image,
 * lever, time panel and every timer image showing their own sprites through the guide overlay. A
 * click completes the step, then sends a submit event to slot 0's chest so it reacts as if tapped
 * directly.
 */
using System.Collections.Generic;
using _Scripts.Screens;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.TutorialManager;
using Nordedor.Framework.TutorialManager.OnBoarding;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Tutorial.BattleScreen
{
    public class ChestClickTutorialStep : TutorialStep
    {
        public override void StartStep(ScreenView triggerScreen, OnBoardingGuidePrefab onBoardingGuide, Nordedor.Framework.TutorialManager.Tutorial tutorial)
        {
            base.StartStep(triggerScreen, onBoardingGuide, tutorial);
            var mainScreen = (MainMenuScreen) triggerScreen;
            // The callback is passed with 0.15f, so the slot lookups happen inside it rather than
            // straight away when the step starts.
            mainScreen.Execute(() =>
                {
                    var firstChestSlot = mainScreen.ChestSlots.GetSlot(0);
                    SetTarget(firstChestSlot.GetComponent<RectTransform>());
                    SetDescription(onBoardingGuide,mainScreen.ChestSlots.gameObject);

                    var chasetImage = firstChestSlot.Chest.ChestImage;
                    var lever = firstChestSlot.ButtonDynaMat.gameObject.GetComponent<UnityEngine.UI.Image>();
                    var timePanel = firstChestSlot.Remainig.transform.parent.GetComponent<UnityEngine.UI.Image>();
                    // Each ImageMask reuses the image's current sprite as its override sprite, so
                    // the masked area keeps the look it already had.
                    var images = new List<ImageMask>()
                    {
                        new ImageMask() {Image = chasetImage, OvverideSprite = chasetImage.sprite},
                        new ImageMask() {Image = lever, OvverideSprite = lever.sprite},
                        new ImageMask() {Image = timePanel, OvverideSprite = timePanel.sprite},
                    };

                    // GetComponentsInChildren also returns an Image on the parent object itself
                    // and, by default, skips inactive children.
                    foreach (var timerImage in firstChestSlot.Remainig.transform.parent.GetComponentsInChildren<UnityEngine.UI.Image>())
                    {
                        images.Add(new ImageMask() {Image = timerImage, OvverideSprite = timerImage.sprite});
                    }

                    onBoardingGuide.SetMultipleMasks(images);
                },0.15f);

        }

        protected override void OnTargetClick(object sender, RectTransform e)
        {
            Complete();
            // Slot 0 is looked up again here instead of being cached from StartStep, so it reads
            // the screen's current slot at click time.
            ExecuteEvents.Execute(((MainMenuScreen)triggerScreen).ChestSlots.GetSlot(0).Chest.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.submitHandler);
        }
    }
}

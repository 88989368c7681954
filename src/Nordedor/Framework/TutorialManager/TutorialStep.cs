/*
 * Base runtime step bound to the shared guide. StartStep stores the screen, guide and tutorial,
 * shows the guide and its next button, and subscribes to guide clicks. Complete marks the step
 * done, unsubscribes, and raises OnCompleted with the trigger screen, which the tutorial uses to
 * start the following step. Subclasses decide the target and description through the virtual
 * helpers.
 */
using System;
using Nordedor.Framework.Core.ClassTypeReference;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Settings;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.TutorialManager.OnBoarding;
using UnityEngine;

namespace Nordedor.Framework.TutorialManager
{
    public abstract class TutorialStep
    {
        public int Index;
        public bool Completed;
        public TutorialStepDefinition Definition;
        protected ScreenView triggerScreen;
        protected OnBoardingGuidePrefab onBoarding;
        public event EventHandler<ScreenView> OnCompleted;
        public Tutorial Tutorial;

        public virtual void StartStep(ScreenView triggerScreen, OnBoardingGuidePrefab onBoardingGuide, Tutorial tutorial)
        {
            this.triggerScreen = triggerScreen;
            onBoarding = onBoardingGuide;
            Tutorial = tutorial;
            onBoarding.gameObject.Activate();
            onBoarding.ShowNextButton(Definition.HasNextClick);
            // The guide is shared across steps, so Complete removes these handlers; otherwise
            // earlier steps would react to later clicks.
            onBoarding.OnClickEvent += OnTargetClick;
            onBoarding.OnOutsideClickEvent += OnOutsideClick;
        }
        
        protected virtual void SetDescription(OnBoardingGuidePrefab onBoardingGuide, GameObject target)
        {
            // With Ofset set, the target's world position plus TargetPosition is used; otherwise
            // TargetPosition as given. The result becomes the description's anchored position.
            onBoarding.SetDescriptionPosition(Definition.Description.Ofset
                ? target.transform.position + Definition.Description.TargetPosition
                : Definition.Description.TargetPosition);
            onBoardingGuide.SetDescription(GetDescription());
        }

        protected virtual string GetDescription()
        {
            return Definition.Description.Text.Value;
        }

        protected virtual void SetTarget(RectTransform target)
        {
            // The offset is set before SetTarget because TargetChanged passes it to the guide
            // image.
            onBoarding.SetFollowObjectOffset(Definition.FollowingObjectOffset);
            if (Definition.HasOwerideGraphic)
            {
                onBoarding.SetTarget(target,Definition.OwerideGraphic);
            }
            else
            {
                onBoarding.SetTarget(target);
            }
        }

        /// <summary>
        /// StartStep must have run first, since this uses onBoarding.
        /// </summary>
        public virtual void Complete()
        {
            Completed = true;
            onBoarding.OnClickEvent -= OnTargetClick;
            onBoarding.OnOutsideClickEvent -= OnOutsideClick;
            OnCompleted?.Invoke(this, triggerScreen);
        }

        protected virtual void OnTargetClick(object sender, RectTransform e)
        {
            Complete();
        }
        
        protected virtual void OnOutsideClick(object sender, RectTransform e)
        {
            // Outside clicks finish the step only when it shows a next button.
            if (Definition.HasNextClick)
            {
                Complete();
            }
        }
    }
}

/*
 * Serializable UnityEvent types, so inspector handlers can receive the guide, or the guide and a
 * step number.
 */
using UnityEngine.Events;
using System;

namespace Nordedor.Framework.TutorialManager.OnBoarding
{
    [Serializable]
    public class OnBoardingUnityEvent : UnityEvent<OnboardingGuide> { }

    [Serializable]
    public class OnBoardingIntUnityEvent : UnityEvent<OnboardingGuide, int> { }
}

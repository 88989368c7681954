/*
 * Onboarding targeting methods: Static or Callback.
 */
namespace Nordedor.Framework.TutorialManager.OnBoarding
{
    public enum MonoTargetingMethodType
    {
        Static,
        Callback
    }
}

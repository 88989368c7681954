/*
 * Tutorial step that points the guide at one hero stat entry in the card info popup, chosen from
 * the tutorial's LastStep value. StartStep casts the trigger screen to CardInfoPopup, picks the
 * target through GetTarget, and anchors the description to that same object. Clicking the target
 * only completes the step; no click is forwarded to the stat element.
 */
using _Scripts.Cards;
using _Scripts.Screens;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.TutorialManager;
using Nordedor.Framework.TutorialManager.OnBoarding;
using UnityEngine;

namespace Tutorial.CardInfoScreen
{
    public class SelectHeroStatsTutorialStep : TutorialStep
    {
        public override void StartStep(ScreenView triggerScreen, OnBoardingGuidePrefab onBoardingGuide,Nordedor.Framework.TutorialManager.Tutorial tutorial)
        {
            base.StartStep(triggerScreen, onBoardingGuide,tutorial);
            var target = GetTarget(((_Scripts.Screens.Popups.CardInfoPopup) triggerScreen), tutorial);
            SetTarget(target.GetComponent<RectTransform>());
            SetDescription(onBoardingGuide, target.gameObject);
        }

        /// <summary>
        /// Maps LastStep 1 to 5 onto the attack, defense, luck, leadership and magic texts in that
        /// order; for example LastStep 3 yields LuckText.
        /// </summary>
        private static Transform GetTarget(_Scripts.Screens.Popups.CardInfoPopup mainScreen, Nordedor.Framework.TutorialManager.Tutorial tutorial)
        {
            if (tutorial.LastStep == 1)
                return mainScreen.CardDetailPanel.HeroDetails.LevelUpStats.AttackText.transform;
            if (tutorial.LastStep == 2)
                return mainScreen.CardDetailPanel.HeroDetails.LevelUpStats.DefenseText.transform;
            if (tutorial.LastStep == 3)
                return mainScreen.CardDetailPanel.HeroDetails.LevelUpStats.LuckText.transform;
            if (tutorial.LastStep == 4)
                return mainScreen.CardDetailPanel.HeroDetails.LevelUpStats.LeadershipText.transform;
            if (tutorial.LastStep == 5)
                return mainScreen.CardDetailPanel.HeroDetails.LevelUpStats.MagicText.transform;
            // Any other LastStep value, including 0 or anything above 5, falls back to the whole
            // stat modification panel.
            return mainScreen.CardDetailPanel.HeroDetails.LevelUpStats.StatModificationPanel.transform;
        }

        protected override void OnTargetClick(object sender, RectTransform e)
        {
            var mainScreen = (_Scripts.Screens.Popups.CardInfoPopup) triggerScreen;
            Complete();
        }
    }
}

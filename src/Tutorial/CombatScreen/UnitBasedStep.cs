/*
 * Serves as the base for combat tutorial steps that point at one unit on the battlefield.
 * StartStep turns off clicks on the combat state machine and asks the subclass for a unit through
 * GetTarget. It then builds the highlight: the unit's graphic root becomes the target, and its
 * image and tile images become masks. A description, formatted with the unit's template name, is
 * placed either relative to the unit or at a fixed position. Tapping the target turns combat
 * clicks back on and ends the step.
 */
using System.Collections.Generic;
using System.Linq;
using _Scripts.Cards;
using _Scripts.Screens;
using External_Assets.TBS_Framework.Scripts.Core;
using TMPro;
using Nordedor.Framework.TutorialManager;
using UnityEngine;
using UnityEngine.UI;

namespace Tutorial.CombatScreen
{
    public abstract class UnitBasedStep : TutorialStep
    {
        /// <summary>
        /// Get target
        /// </summary>
        protected abstract IUnit GetTarget(ICombatStateMachine combat);

        /// <inheritdoc />
        public override void StartStep(Nordedor.Framework.ScreenManager.ScreenView triggerScreen,
            Nordedor.Framework.TutorialManager.OnBoarding.OnBoardingGuidePrefab onBoardingGuide, Nordedor.Framework.TutorialManager.Tutorial tutorial)
        {
            base.StartStep(triggerScreen, onBoardingGuide, tutorial);

            var combatScreen = (global::_Scripts.UI.CombatScreen.CombatScreen)triggerScreen;
            // Ordinary combat clicks stay off while the unit is highlighted. In this class only
            // OnTargetClick turns them back on.
            combatScreen.CombatStateMachine.SetClickable(false);
            Setup(combatScreen, combatScreen.CombatStateMachine);
        }


        // ReSharper disable once Unity.PerformanceAnalysis
        private void Setup(global::_Scripts.UI.CombatScreen.CombatScreen screen, ICombatStateMachine combat)
        {
            // The cast throws InvalidCastException if GetTarget returns an IUnit that is not a
            // HeroesCardUnit.
            var target = (HeroesCardUnit) GetTarget(combat);

            onBoarding.SetAlpha(Tutorial.Alpha);
            SetTarget(target);
            SetDescription(target);
        }

        protected virtual void SetDescription(HeroesCardUnit unit)
        {
            // When Ofset is set, TargetPosition is added to the unit's world position. For
            // example, a unit at (2,1,0) with a TargetPosition of (0,3,0) gives (2,4,0). Otherwise
            // TargetPosition is used as it is.
            onBoarding.SetDescriptionPosition(Definition.Description.Ofset
                ? unit.Instance.transform.position + Definition.Description.TargetPosition
                : Definition.Description.TargetPosition);
            onBoarding.SetDescription(GetDescription(unit), 70);
        }

        protected virtual void SetTarget(HeroesCardUnit unit)
        {
            SetTarget(unit.UnitGraphicRoot.GetComponent<RectTransform>());
            var image = unit.UnitImage;
            // The unit's own image keeps its current sprite and uses its parent's local scale.
            var masks = new List<ImageMask>
            {
                new ImageMask()
                    {Image = image, OvverideSprite = image.sprite, Scale = image.transform.parent.localScale}
            };

            // Each tile image is drawn with the definition's override graphic at the tile's own
            // scale.
            var imageMasks = unit.UnitTile.Select(x => new ImageMask
                {Image = x, OvverideSprite = Definition.OwerideGraphic, Scale = x.transform.localScale});
            masks.AddRange(imageMasks);

            onBoarding.SetMultipleMasks(masks);
        }

        protected virtual string GetDescription(IUnit target)
        {
            // The step's description is a format string whose {0} receives the unit's template
            // name. For example, "Tap {0}" with the name Knight gives "Tap Knight".
            return string.Format(GetDescription(), target.Template.Name);
        }

        /// <inheritdoc />
        protected override void OnTargetClick(object sender, RectTransform e)
        {
            ((global::_Scripts.UI.CombatScreen.CombatScreen) triggerScreen).CombatStateMachine.SetClickable(true);
            // Clicks turned off in StartStep are turned back on before the step ends.
            Complete();
        }

        protected List<ImageMask> GetStackImages(HeroesCardUnit unit)
        {
            // Builds a single mask from the first child of the stack counter's parent, keeping
            // that image's current sprite.
            var image = unit.StackCount.transform.parent.transform.GetChild(0).GetComponent<Image>();
            var foo = unit.UnitTypeImage.transform.parent.GetComponent<Image>();
            return new List<ImageMask>()
            {
                new ImageMask(){Image = image, OvverideSprite = image.sprite},
            };
        }
    }
}

/*
 * Asset describing one tutorial: the screen type that triggers it, start conditions, and an
 * ordered list of step definitions. Init must run first, because it creates the runtime steps and
 * sets Manager. The manager asks IsApplicable on each screen change and then calls StartTutorial.
 * That spawns one shared guide and starts the step at LastStep. Each step's completion advances
 * LastStep until all are done. Complete then raises OnCompleted and destroys the guide.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nordedor.Framework.Core.ClassTypeReference;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Core.Guids;
using Nordedor.Framework.Core.Logging;
using Nordedor.Framework.Core.Settings;
using Nordedor.Framework.Core.Collections.New;
using Nordedor.Framework.Core.Singletons;
using Nordedor.Framework.Core.Extensions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Nordedor.Framework.Core.Mediator;
using Nordedor.Framework.ScriptableAssets;
using Nordedor.Framework.Ads;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.TutorialManager.OnBoarding;

namespace Nordedor.Framework.TutorialManager
{
    [CreateAssetMenu(menuName = "OnBoarding/Tutorial", fileName = "Tutorial")]
    [UniqueId]
    public class Tutorial : ScriptableObject
    {
        [SerializeField] private int id;
        public int Id
        {
            get => id;
            set => id = value;
        }

        public string Name;
        [ClassImplements(typeof(IScreenView))]
        public ClassTypeReference TriggerScreen;
        [BetterList] public List<ScriptableCondition> Conditions;
        /// <summary>
        /// True when every step is completed; with no steps it is also true, so such a tutorial
        /// never applies.
        /// </summary>
        public bool Completed => Steps.All(x => x.Completed);

        /// <summary>
        /// Index of the current step. Init resets it to 0, and loading saved data does not change
        /// it.
        /// </summary>
        public int LastStep;
        public OnBoardingGuidePrefab OnBoardingGuidePrefab;

        [BetterList("Step {0}", "Index")]
        public List<TutorialStepDefinition> TutorialSteps;

        [HideInInspector]
        public List<TutorialStep> Steps;

        /// <summary>
        /// Read from the manager, so it is valid only after Init.
        /// </summary>
        public float Alpha => Manager.TutorialAlpha;
        public bool Started;

        [HideInInspector] public TutorialManager Manager;

        private OnBoardingGuidePrefab OnBoardingGuide;


        public event EventHandler<Tutorial> OnCompleted;
        public event EventHandler<TutorialStep> OnStepCompleted;

        public void Init(TutorialManager manager)
        {
            Steps = new List<TutorialStep>();
            foreach (TutorialStepDefinition tutorialStep in TutorialSteps)
            {
                // StepType must name a TutorialStep subclass with a public parameterless
                // constructor, as Activator.CreateInstance and the cast require.
                var step = (TutorialStep)Activator.CreateInstance(tutorialStep.StepType.Type);
                step.Index = tutorialStep.Index;
                step.Definition = tutorialStep;
                Steps.Add(step);
            }
            LastStep = 0;
            Started = false;
            Manager = manager;
        }

        public bool IsApplicable(ScreenView triggerScreen)
        {
            // Matches when the opened screen is the configured type or a subclass of it.
            if (!Completed && !Started && TriggerScreen.Type.IsAssignableFrom(triggerScreen.GetType()))
            {
                return Conditions.All(x => x.IsConditionMet());
            }
            return false;
        }

        public void StartTutorial(ScreenView triggerScreen)
        {
            Started = true;
            // Every step is hooked here; each one is unhooked in CompleteStep once it finishes.
            Steps.ForEach(x => { x.OnCompleted += CompleteStep; });
            // The guide is created beside the trigger screen, under the same parent.
            OnBoardingGuide = Instantiate(OnBoardingGuidePrefab, triggerScreen.transform.parent);
            OnBoardingGuide.SetAlpha(Alpha);
            Steps[LastStep].StartStep(triggerScreen, OnBoardingGuide, this);
        }

        private void CompleteStep(object sender, ScreenView triggerScreen)
        {
            // The step is taken from LastStep, not from sender, so only the current step's
            // completion is expected to arrive here.
            var step = Steps[LastStep];
            step.OnCompleted -= CompleteStep;
            OnStepCompleted?.Invoke(this, step);

            LastStep++;
            // Example: with 3 steps, the third completion makes LastStep 3, which equals Count, so
            // the tutorial completes.
            if (LastStep >= Steps.Count)
            {
                Complete();
                return;
            }
            Steps[LastStep].StartStep(triggerScreen, OnBoardingGuide, this);
        }

        public void Complete()
        {
            // Clearing Started lets the manager start a tutorial on a later screen change.
            Started = false;
            OnCompleted?.Invoke(this, this);
            Destroy(OnBoardingGuide.gameObject);
        }

        /// <summary>
        /// Unhooks every step first so finishing the current one does not advance to the next step,
        /// and a later start hooks each step once.
        /// </summary>
        public void ForceComplete()
        {
            Steps.ForEach(x => x.OnCompleted -= CompleteStep);
            // LastStep equals Count once all steps have finished, so the bounds check skips the
            // step call then.
            if (LastStep >= 0 && LastStep < Steps.Count)
            {
                var step = Steps[LastStep];
                // Marks only the current step completed; later steps keep their saved state.
                step.Complete();
            }
            Complete();
        }
    }
}

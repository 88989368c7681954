/*
 * Owns the tutorial assets and starts at most one tutorial at a time in response to screen
 * changes. Awake initialises each tutorial, hooks its events, loads saved step completion and
 * subscribes to the screen manager. On completion the state is saved and the running reference
 * cleared. Pressing Escape force-completes the running tutorial.
 */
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
using Nordedor.Framework.Core.Persistence;
using Zenject;

namespace Nordedor.Framework.TutorialManager
{
    using System;

    public class TutorialManager : PersistentMonoBehaviour<TutorialManagerData>
    {
        public float TutorialAlpha;

        [BetterList]
        public List<Tutorial> Tutorials;

        /// <summary>
        /// Used in Awake, so injection must already have happened when Awake runs.
        /// </summary>
        [Inject] private IScreenManager screenManager;

        private Tutorial runningTutorial;


        public event EventHandler<Tutorial> onTutorialCompleted;
        public event EventHandler<TutorialStep> onTutorialStepCompleted;


        public void Awake()
        {
            Tutorials.ForEach(x =>
            {
                // Init runs before Load because OnLoaded walks each tutorial's Steps list, which
                // Init creates.
                x.Init(this);
                x.OnCompleted += TutorialCompleted;
                x.OnStepCompleted += TutorialStepCompleted;
            });
            
            Load();

            screenManager.OnScreenChange += ScreenChange;
        }

        private void TutorialStepCompleted(object sender, TutorialStep e)
        {
            onTutorialStepCompleted?.Invoke(this, e);
        }

        private void TutorialCompleted(object sender, Tutorial e)
        {
            // Persists the snapshot built by OnSave, which includes the step just completed.
            Save();
            runningTutorial = null;
        }

        private void ScreenChange(object sender, ScreenChangeArgs e)
        {
            // Any tutorial already started blocks starting another.
            if (Tutorials.Any(x => x.Started))
            {
                return;
            }
            
            // List order sets priority: the first applicable tutorial starts and the loop stops.
            foreach (var tutorial in Tutorials)
            {
                if (tutorial.IsApplicable(e.To))
                {
                    tutorial.StartTutorial(e.To);
                    runningTutorial = tutorial;
                    return;
                }
            }
        }

        protected override void OnLoaded(TutorialManagerData loadeData)
        {
            foreach (Tutorial tutorial in Tutorials)
            {
                var data = loadeData.Tutorials.FirstOrDefault(x => x.Id == tutorial.Id);
                // FirstOrDefault gives the default value when no saved entry has this Id; such
                // tutorials keep the state set by Init.
                if (!data.Equals(default(TutorialData)))
                {
                    foreach (TutorialStep step in tutorial.Steps)
                    {
                        var dataStep = data.Steps.FirstOrDefault(x => x.Index == step.Index);
                        if (!dataStep.Equals(default(TutorialStepData)))
                        {
                            // Only step completion is restored; the saved Started and Completed
                            // flags are written but not read back.
                            step.Completed = dataStep.Completed;
                        }
                    }
                }
            }
        }

        protected override TutorialManagerData OnSave()
        {
            return new TutorialManagerData
            {
                Tutorials = Tutorials.Select(x => new TutorialData
                {
                    Id = x.Id,
                    Name = x.Name,
                    Started = x.Started,
                    Completed = x.Completed,
                    Steps = x.Steps.Select(s => new TutorialStepData
                    {
                        Index = s.Index,
                        Completed = s.Completed
                    }).ToList()
                }).ToList()
            };
        }
        
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Unity's object truth test is false both for null and for a destroyed asset.
                if (runningTutorial)
                {
                    runningTutorial.ForceComplete();
                }
            }
        }
    }
}

/*
 * Fills a campaign panel with level buttons: it keeps the level list and passes the level ids to
 * the base panel's Init. When a button is set up or updated, its level is found by id and the
 * progress graphic is set. Setup also places the button at the level's defined position and
 * forwards its click as OnLevelClick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Scripts.Game.Levels;
using Nordedor.Framework.Components.Panels;

namespace _Scripts.UI.CampaingScreen
{
    public class LevelsPanel : GenericPrefabSelectPanel<LevelComponent>
    {
        public Action<LevelComponent> OnLevelClick;

        private List<Level> _levels;
        
        public void Init(List<Level> categories)
        {
            _levels = categories;
            Init(_levels.Select(x => x.LevelId).ToList());
        }

        protected override void SetupPrefab(LevelComponent instance)
        {
            // Each instance id must match a level here, because a null result would throw on the
            // next line.
            var level = _levels.FirstOrDefault(x => x.LevelId == instance.Id);
            instance.SetLevel(level.Progress.State);
            instance.transform.localPosition = level.Definition.InitLocalPosition;
            instance.OnLevelClicked += OnLevelClicked;
        }

        protected override void UpdatePrefab(LevelComponent instance)
        {
            var level = _levels.FirstOrDefault(x => x.LevelId == instance.Id);
            instance.SetLevel(level.Progress.State);
        }

        private void OnLevelClicked(object sender, int e)
        {
            OnLevelClick?.Invoke((LevelComponent)sender);
        }
    }
}

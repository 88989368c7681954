/*
 * Arena asset with a numeric Id, a localized name reference, an icon, a map background and a list
 * of obstacles with graphics; ArenaObjectRepository is the asset type that collects them.
 */
using System.Collections.Generic;
using _Scripts.Heroes;
using _Scripts.Utils;
using External_Assets.TBS_Framework.Scripts.Core;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Core.Localization;
using UnityEngine;

namespace _Scripts.Game.Progress
{
    [CreateAssetMenu(menuName = "Heroes/Arenas/Arena", fileName = nameof(ArenaObject))]
    public class ArenaObject : ScriptableObject
    {
        public int Id;
        public TextReference Name;
        public Sprite Icon;
        public Sprite MapBackground;
        
        [BetterListOneLine(typeof(ObstacleWithGraphic))]
        public List<ObstacleWithGraphic> Obstacles;
    }
}

/*
 * Level definition asset holding a serializable collection of level assets, with lookup by
 * LevelId.
 */
using System;
using DTValidator.Internal;
using Nordedor.Framework.ScriptableAssets;
using UnityEngine;
using System.Linq;

namespace _Scripts.Game.Levels
{
    

    [Serializable]
    public class LevelDefinitionsCollection : SerializableCollection<ScriptableLevelDefinition>
    {
    }
    [CreateAssetMenu( menuName = "Heroes/Levels/Level definitions")]
    public class LevelDefinitions : ScriptableObject
    {
        public LevelDefinitionsCollection Levels;
        

        /// <summary>
        /// Returns the first definition with that id, so a duplicate id shadows later ones; returns
        /// null when none match.
        /// </summary>
        public ScriptableLevelDefinition Get(int levelId)
        {
            return Levels.Collection.FirstOrDefault(x => x.LevelId == levelId);
        }
    }
}

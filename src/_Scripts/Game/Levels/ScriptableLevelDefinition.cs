/*
 * Level asset giving a level's id, its initial local position, an opponent hero with its army, and
 * the FirstWinRewards and WinRewards sets.
 */
using _Scripts.Heroes;
using _Scripts.Rewards;
using _Scripts.Units;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Shop;
using UnityEngine;

namespace _Scripts.Game.Levels
{
    [CreateAssetMenu( menuName = "Heroes/Levels/Level")]
    public class ScriptableLevelDefinition : ScriptableObject
    {
        public int LevelId;
        public Vector3 InitLocalPosition;
        
        [SerializeField] private PlayerHero LevelOponent;
        
        [SerializeField] private UnitArmy LevelArmy;
        
        /// <summary>
        /// Builds a new PlayerHero on every read from Hero.Clone() and the configured level, with
        /// Units set to the shared LevelArmy asset rather than a copy.
        /// </summary>
        public PlayerHero Oponent
        {
            get
            {
                var oponent = LevelOponent.Hero.Clone();
                return new PlayerHero()
                {
                    Hero = oponent,
                    Level = LevelOponent.Level,
                    Units = LevelArmy
                };
            }
        }


        public InGameRewards FirstWinRewards;
        public InGameRewards WinRewards;
        
        
    }
}

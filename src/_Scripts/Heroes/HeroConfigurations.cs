/*
 * Level-based mana refill settings for a hero.
 */
using _Scripts.Players;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Currencies;
using UnityEngine;

namespace _Scripts.Heroes
{
    [CreateAssetMenu(menuName = "Heroes/Configs/HeroConfig")]
    public class HeroConfigurations: ScriptableObject
    {
        public int GetManaFillTime(IPlayerHero hero)
        {
            // Falls by 2 per level and is clamped to 2..15. Levels 0 to 7 give 15, level 10 gives
            // 10, and level 14 or higher gives 2.
            return Mathf.Clamp(30 - hero.Level * 2, 2, 15);
        }
        
        public int GetManaFillCost(IPlayerHero hero)
        {
            return 1;
        }
    }
}

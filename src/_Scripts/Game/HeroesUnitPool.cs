/*
 * Object pool of HeroesUnit components that adds nothing to MonoPool.
 */
using Nordedor.Framework.Core.ObjectPooling;
using External_Assets.TBS_Framework.Scripts.Core;

namespace _Scripts.Game
{
    public class HeroesUnitPool : MonoPool<HeroesUnit>
    {
    }
}

/*
 * Object pool of HeroesCardUnit components that adds nothing to MonoPool.
 */
using _Scripts.Cards;
using Nordedor.Framework.Core.ObjectPooling;

namespace _Scripts.Game
{
    public class HeroesCardDoubleUnitPool : MonoPool<HeroesCardUnit>
    {
    }
}

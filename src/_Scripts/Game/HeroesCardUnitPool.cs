/*
 * Another MonoPool of HeroesCardUnit components, with no members of its own.
 */
using _Scripts.Cards;
using Nordedor.Framework.Core.ObjectPooling;

namespace _Scripts.Game
{
    public class HeroesCardUnitPool : MonoPool<HeroesCardUnit>
    {
    }
}

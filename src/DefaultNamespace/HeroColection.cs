/*
 * ScriptableObject asset, created from the Heroes/Oponents/HeroColection menu, that stores an
 * inspector-editable list of Hero entries.
 */
using System.Collections.Generic;
using _Scripts.Heroes;
using Nordedor.Framework.Core.EditorAtributes;
using UnityEngine;

namespace DefaultNamespace
{
    [CreateAssetMenu(menuName = "Heroes/Oponents/HeroColection",fileName = "HeroColection")]
    public class HeroColection : ScriptableObject
    {
        [BetterList] public List<Hero> Heroes;
    }
}

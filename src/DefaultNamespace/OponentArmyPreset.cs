/*
 * ScriptableObject asset, created from the Heroes/Oponents/Army Preset menu, that stores an
 * ordered list of GameCardRarity values edited in the inspector.
 */
using System.Collections.Generic;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.MetaCards;
using UnityEngine;

namespace DefaultNamespace
{
    [CreateAssetMenu(menuName = "Heroes/Oponents/Army Preset",fileName = "OponentArmyPreset")]
    public class OponentArmyPreset : ScriptableObject
    {
        [BetterList]
        public List<GameCardRarity> RarityUnits;
    }
}

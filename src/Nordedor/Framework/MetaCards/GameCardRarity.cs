/*
 * Rarity asset, made from the Meta Cards editor menu, holding a localized label, a numeric value
 * and a display color.
 */
using UnityEngine;
using Nordedor.Framework.Core.Localization;

namespace Nordedor.Framework.MetaCards
{
    [CreateAssetMenu(fileName = "GameCardRarity", menuName = "Meta Cards/Card Rarity")]
    public class GameCardRarity : ScriptableObject
    {
        public TextReference Label;
        public int Value;
        public Color Color;
    }
}

/*
 * Hero type asset with an icon and a localized name; Name reads the text reference directly, so it
 * must be assigned.
 */
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Core.Localization;
using UnityEngine;

namespace _Scripts.Heroes
{
    [CreateAssetMenu(menuName = "Heroes/Heroes/Type", fileName = "HeroType")]
    public class HeroType: ScriptableObject
    {
        [SerializeField] private TextReference typeName;
        public Sprite Icon;
        public string Name => typeName.Value;
    }
}

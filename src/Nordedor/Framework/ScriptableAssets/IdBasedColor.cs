/*
 * Looks up a color by integer id in an inspector-edited list, falling back to _Default when no
 * entry matches.
 */
using System.Linq;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.ScriptableAssets.SerializedModels;
using UnityEngine;

namespace Nordedor.Framework.ScriptableAssets
{
    [CreateAssetMenu(fileName = "IdBasedGraphic", menuName = "State Based/Id/Color")]
    public class IdBasedColor : ScriptableObject
    {
        public Color _Default;

        [OneLineList(typeof(ColorForId))]
        public ColorForId[] _IdColor;

        /// <summary>
        /// Scans _IdColor twice, first Any and then First; with duplicate ids the earliest entry
        /// wins, so entries {3: red, 3: blue} give red for 3.
        /// </summary>
        public Color GetColor(int id)
        {
            if (_IdColor.Any(x => x.Id == id))
                return _IdColor.First(x => x.Id == id).Color;
            return _Default;
        }
    }
}

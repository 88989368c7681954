/*
 * Looks up a sprite by integer id in an inspector-edited list and returns _Default when no entry
 * has that id.
 */
using System.Linq;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.ScriptableAssets.SerializedModels;
using UnityEngine;


namespace Nordedor.Framework.ScriptableAssets
{
    [CreateAssetMenu(fileName = "IdBasedGraphic", menuName = "State Based/Id/Graphic")]
    public class IdBasedGraphic : ScriptableObject
    {
        public Sprite _Default;

        [OneLineList(typeof(GraphicForId))]
        public GraphicForId[] _IdGraphics;

        public Sprite GetGraphic(int id)
        {
            // The array is scanned twice, Any then First; with repeated ids the earliest entry
            // wins, e.g. {7: a, 7: b} gives a for 7.
            if (_IdGraphics.Any(x=>x.Id == id))
                return _IdGraphics.First(x=>x.Id==id).Graphic;
            return _Default;
        }
    } 
}

/*
 * Generic id-to-object lookup asset: GetObject returns the Object of the first _IdRepository entry
 * whose Id matches, or _Default when none does.
 */
using System.Linq;
using JetBrains.Annotations;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.ScriptableAssets.SerializedModels;
using UnityEngine;

namespace Nordedor.Framework.ScriptableAssets
{
    /// <summary>
    /// Subclasses fix T and a concrete ObjectForId&lt;T&gt; type for TO, whose Id and Object fields
    /// the lookup reads.
    /// </summary>
    public abstract class IdBasedScriptableRepository<T,TO> : ScriptableObject where TO:ObjectForId<T>
    {
        public T _Default;
        
        //one line editor for single type based on two value name of inner property        
        [OneRowEditor(TypePropertyName = "Id", ValuePropertyName = "Object", Ratio = 0.25f)]
        public TO[] _IdRepository;

        public T GetObject(int id)
        {
            if (_IdRepository.Any(x => x.Id == id))
                return _IdRepository.First(x => x.Id == id).Object;
            return _Default;
        }
    }
}

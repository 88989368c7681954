/*
 * Generic key-to-value lookup asset over inspector pairs of type P, returning _Default when no key
 * matches; subclasses fix K, V and P and may override GetObject.
 */
using System.Linq;
using JetBrains.Annotations;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.ScriptableAssets.SerializedModels;
using UnityEngine;

namespace Nordedor.Framework.ScriptableAssets
{
    public abstract class ScriptableRepository<K,V,P> : ScriptableObject where  P:KeyValueObject<K,V>
    {
        public V _Default;
        
        //one line editor for single type based on two value name of inner property        
        [OneRowEditor(TypePropertyName = "Key", ValuePropertyName = "Value", Ratio = 0.5f)]
        public P[] _IdRepository;

        public virtual V GetObject(K id)
        {
            // Uses Key.Equals, so an entry with a null Key scanned before a match throws
            // NullReferenceException; duplicate keys resolve to the earliest entry.
            if (_IdRepository.Any(x => x.Key.Equals(id)))
                return _IdRepository.First(x => x.Key.Equals(id)).Value;
            return _Default;
        }
    }
}

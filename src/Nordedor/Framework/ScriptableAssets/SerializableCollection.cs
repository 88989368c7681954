/*
 * Serializable wrapper around a List<T>; each constructor gives Collection a new list, copied from
 * the arguments with ToList, so later changes to the source do not reach it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Nordedor.Framework.ScriptableAssets
{
    [Serializable]
    public class SerializableCollection<T>
    {
        public List<T> Collection;

        public SerializableCollection()
        {
            Collection = new List<T>();
        }

        /// <summary>
        /// Called with no arguments, this also yields an empty list.
        /// </summary>
        public SerializableCollection(params T[] rewards)
        {
            this.Collection = rewards.ToList();
        }

        public SerializableCollection(IEnumerable<T> collection)
        {
            this.Collection = collection.ToList();
        }
    } 
}

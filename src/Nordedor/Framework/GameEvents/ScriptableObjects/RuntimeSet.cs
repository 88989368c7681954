/*
 * Keeps a list of items on a runtime copy of the asset. On first use, each call clones the asset
 * with Instantiate, then works on the clone's list and leaves the asset's own list as authored.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Nordedor.Framework.GameEvents.ScriptableObjects
{
    public class RuntimeSet : ScriptableObject { }

    public abstract class RuntimeSet<T> : RuntimeSet
    {
        [SerializeField]
        private readonly List<T> _Objects = new List<T>();
        
        private RuntimeSet<T> set;
        
        public void Add(T item)
        {
            if(set == null)
            {
                set = Instantiate(this);
            }

            // Duplicates are ignored.
            if (set._Objects.Contains(item))
            {
                return;
            }

            set._Objects.Add(item);
        }

        public void Remove(T item)
        {
            if(set == null)
            {
                set = Instantiate(this);
            }
            if (set._Objects.Contains(item))
            {
                set._Objects.Remove(item);
            }
        }

        public List<T> Get()
        {  
            if(set == null)
            {
                set = Instantiate(this);
            }
            // Returns the clone's live list, so callers that change it change the set.
            return set._Objects;
        }

        public void Clear()
        {  
            if(set == null)
            {
                set = Instantiate(this);
            }
            set._Objects.Clear();
        }
    }
}

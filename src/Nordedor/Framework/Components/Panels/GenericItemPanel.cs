/*
 * Rebuilds the whole list of item views on each call. Create destroys the instances from the
 * previous call, then clones Prefab under PanelContent once per input object, has the subclass
 * fill each clone through SetupPrefab, and tracks it so the next Clear can destroy it.
 */
using System.Collections.Generic;
using Nordedor.Framework.Core.Extensions;
using UnityEngine;

namespace Nordedor.Framework.Components.Panels
{
    public abstract class GenericItemPanel<T, TPrefab> : MonoBehaviour where TPrefab : MonoBehaviour
    {
        public TPrefab Prefab;
        public Transform PanelContent;
        public readonly List<TPrefab> _Instances = new List<TPrefab>();

        public abstract void SetupPrefab(T instance, TPrefab prefab);

        public void Create(List<T> objectsToSetup)
        {
            Clear();

            for (int i = 0; i < objectsToSetup.Count; i++)
            {
                TPrefab prefab = Instantiete(objectsToSetup[i]);

                SetupPrefab(objectsToSetup[i], prefab);
                _Instances.Add(prefab);
            }
        }

        /// <summary>
        /// Subclasses can override this to pick a prefab or parent per object; the default ignores
        /// the argument.
        /// </summary>
        protected virtual TPrefab Instantiete(T setupObject)
        {
            return Instantiate(Prefab, PanelContent);
        }

        public virtual void Clear()
        {
            _Instances.ForEach(x => { Destroy(x.gameObject); });
            _Instances.Clear();
        }
    }
}

/*
 * Keeps views in sync with a list of ids and pools views that are no longer needed. Init hides and
 * pools views whose Id left the list and calls UpdatePrefab on views whose Id stays. Each new id
 * gets either a random pooled view, which is reactivated and then updated, or a fresh view built
 * through the injected Zenject container and passed to SetupPrefab. For example, with ids {1,2,3}
 * shown, Init([2,4]) pools 1 and 3, updates 2, and gives 4 one of the pooled views.
 */
using System.Collections.Generic;
using System.Linq;
using Nordedor.Framework.Core.Extensions;
using UnityEngine;
using Zenject;

namespace Nordedor.Framework.Components.Panels
{
    public abstract class GenericPrefabSelectPanel<T> : MonoBehaviour where T : MonoBehaviour, IIdentificable
    {
        public GameObject Prefab;
        public Transform PanelContent;
        
        protected readonly List<T> _Instances = new List<T>();
        protected readonly List<T> _InstancesRecyclabe = new List<T>();

        /// <summary>
        /// Creating views through the DiContainer lets Zenject inject their dependencies, which a
        /// plain Instantiate would not do.
        /// </summary>
        [Inject] private DiContainer _containerPrefabInstantiator;

        protected abstract void SetupPrefab(T instance);

        public void Init(List<int> objectId)
        {
            foreach (T T in _Instances.Where(x => !objectId.Contains(x.Id)))
            {
                T.gameObject.Deactivate();
                _InstancesRecyclabe.Add(T);
            }

            // This must follow the pooling loop above; removing first would lose those views
            // instead of pooling them.
            _Instances.RemoveAll(x => !objectId.Contains(x.Id));

            foreach (int playlistid in objectId)
            {
                T instance = default(T);

                if (_Instances.Any(x => x.Id == playlistid))
                {
                    UpdatePrefab(_Instances.First(x => x.Id == playlistid));
                }
                else
                {
                    if (_InstancesRecyclabe.Any())
                    {
                        // A pooled instance is taken out of the pool, so each new id gets its own
                        // instance.
                        instance = _InstancesRecyclabe.PickRandom();
                        _InstancesRecyclabe.Remove(instance);
                        instance.Id = playlistid;
                        UpdatePrefab(instance);
                        instance.gameObject.Activate();
                    }
                    else
                    {
                        // Prefab is a GameObject, so the T component is fetched from the clone's
                        // root, which therefore needs one.
                        instance = _containerPrefabInstantiator.InstantiatePrefab(Prefab, PanelContent).GetComponent<T>();
                        instance.Id = playlistid;
                        SetupPrefab(instance);
                    }

                    _Instances.Add(instance);
                }
            }
        }

        protected virtual void UpdatePrefab(T instance)
        {
            
        }
    }
}

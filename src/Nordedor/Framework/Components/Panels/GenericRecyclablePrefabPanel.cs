using System.Collections.Generic;
using System.Linq;
using Nordedor.Framework.Core.Extensions;
using UnityEngine;

namespace Nordedor.Framework.Components.Panels
{
    /// <summary>
    /// Keeps one view per data object, matched by Id, and reuses views across calls instead of
    /// rebuilding them. Init stores the new list, then deactivates and pools views whose Id is
    /// absent from it, and refreshes views already bound to a present Id through UpdatePrefab. Each
    /// remaining object is bound either to a random pooled view, which gets UpdatePrefab, or to a
    /// new instance from InstantiatePrefab, which gets SetupPrefab. Reused views never see
    /// SetupPrefab again, so UpdatePrefab has to rebind a view completely.
    /// </summary>
    public abstract class GenericRecyclablePrefabPanel<T, TPrefab> : MonoBehaviour where T : IIdentificable where TPrefab : MonoBehaviour, IIdentificable
    {
        public TPrefab Prefab;
        public Transform PanelContent;

        protected readonly List<TPrefab> _Instances = new List<TPrefab>();
        protected readonly List<TPrefab> _InstancesRecyclabe = new List<TPrefab>();

        protected List<T> _Objects;

        protected abstract void SetupPrefab(T instance, TPrefab prefab);

        public void Init(List<T> objectcts)
        {
            _Objects = objectcts;

            var objectIds = objectcts.Select(x => x.Id);

            foreach (TPrefab prefab in _Instances.Where(x => !objectIds.Contains(x.Id)))
            {
                prefab.gameObject.Deactivate();
                _InstancesRecyclabe.Add(prefab);
            }

            // This runs after the pooling loop; removing first would drop those views without
            // pooling them.
            _Instances.RemoveAll(x => !objectIds.Contains(x.Id));

            foreach (var playlistid in objectcts)
            {
                TPrefab instance = default(TPrefab);

                // An object whose Id appears twice in the list gets only one view, because the
                // second pass finds that view and just updates it.
                if (_Instances.Any(x => x.Id == playlistid.Id))
                {
                    UpdatePrefab(playlistid, _Instances.First(x => x.Id == playlistid.Id));
                }
                else
                {
                    if (_InstancesRecyclabe.Any())
                    {
                        // Reused instances are taken out of the pool, so each one serves a single
                        // object.
                        instance = _InstancesRecyclabe.PickRandom();
                        _InstancesRecyclabe.Remove(instance);
                        instance.Id = playlistid.Id;
                        UpdatePrefab(playlistid, instance);
                        instance.gameObject.Activate();
                    }
                    else
                    {
                        instance = InstantiatePrefab();
                        instance.Id = playlistid.Id;
                        SetupPrefab(playlistid, instance);
                    }

                    _Instances.Add(instance);
                }
            }
        }

        /// <summary>
        /// Overridable factory whose default clones Prefab under PanelContent.
        /// </summary>
        protected virtual TPrefab InstantiatePrefab()
        {
            return Instantiate(Prefab, PanelContent);
        }

        protected virtual void UpdatePrefab(T instance, TPrefab prefab)
        {

        }

        /// <summary>
        /// Returns the active view bound to the object's Id, or null when none is.
        /// </summary>
        public TPrefab GetInstance(T instance)
        {
            return _Instances.FirstOrDefault(x => x.Id == instance.Id);
        }
    }
}

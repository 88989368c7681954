/*
 * Base component for scroll-view items: it records the index and the scroll view passed to its
 * last Reload call. Subclasses override Reload or SelfReload to refresh what the item shows.
 */
using UnityEngine;

namespace Nordedor.Framework.Scrolling.InfinityScrollView.Script
{
    public class InfinityBaseItem : MonoBehaviour
    {
        /// <summary>
        /// Index stays int.MinValue until Reload first runs, because the private setter is used
        /// only there.
        /// </summary>
        private int index = int.MinValue;
        public int Index
        {
            get
            {
                return this.index;
            }

            private set
            {
                this.index = value;
            }
        }

        InfinityScrollView infinityScrollView;

        public InfinityScrollView GetInfinityScrollView()
        {
            return infinityScrollView;
        }

        void Start() { }

        void Update() { }

        /// <summary>
        /// Overrides should call this base first so that Index and the owning scroll view are
        /// recorded.
        /// </summary>
        public virtual void Reload(InfinityScrollView infinity, int _index)
        {
            this.infinityScrollView = infinity;
            this.Index = _index;
        }

        public virtual void SelfReload()
        {
        }
    }
}

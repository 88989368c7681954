using UnityEngine;

namespace Nordedor.Framework.Scrolling.InfinityScrollView.Script
{
    /// <summary>
    /// The source a generic scroller row takes its item from.
    /// </summary>
    public abstract class ScrolerObjectSetup<T> : MonoBehaviour
    {
        public abstract T GetObject(int index);
    }
}

/*
 * Generic item that takes its data object of type T from a ScrolerObjectSetup<T> component on a
 * linked GameObject, looked up by index. Reload records the index, fetches the object for that
 * index, and passes it to the subclass's SetUpItem.
 */
using UnityEngine;
namespace Nordedor.Framework.Scrolling.InfinityScrollView.Script
{
    public abstract class InfinityBaseItemGeneric<T>: InfinityBaseItem
    {
        [Tooltip("Link GO with generic ScrolerObjectSetupSetup to get items for scroller")]
        public GameObject _ScrolerObjectSetup;

        protected T _item;
        public ScrolerObjectSetup<T> _SetupObject;

        //Component - A class that you can attach to a GameObject //MonoBehaviour - is a Component
        void Awake()
        {
            SetupObjectPool();
        }

        protected virtual void SetupObjectPool()
        {
            // With no linked GameObject, _SetupObject keeps its current value, which can also be
            // set directly on the public field.
            if (_ScrolerObjectSetup != null)
            {
                ScrolerObjectSetup<T> setup = _ScrolerObjectSetup.GetComponent<ScrolerObjectSetup<T>>();
                _SetupObject = setup;
            }
        }

        public virtual T GetItem(int index)
        {
            // Resolving the setup again here lets GetItem work even when it is called before
            // Awake.
            SetupObjectPool();
            return this._SetupObject.GetObject(index);
        }

        public override void Reload(InfinityScrollView infinity, int _index)
        {
            // The base call comes first so that Index is already set when SetUpItem runs.
            base.Reload(infinity, _index);

            this._item = GetItem(_index);
            this.SetUpItem(_item);
        }

        public abstract void SetUpItem(T item);
    }
}

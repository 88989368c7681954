// Stand-in for StrangeIoC's signals (strange.extensions.signal.impl.Signal and Signal<T>): real
// synchronous multicast. Listeners run in the order they were added; adding the same listener twice
// keeps one and a null one is ignored; Dispatch works on a copy, so listeners
// added or removed during a dispatch take effect from the next one.
using System;
using System.Collections.Generic;

namespace strange.extensions.signal.impl
{
    public abstract class BaseSignal<TDelegate> where TDelegate : Delegate
    {
        readonly List<TDelegate> listeners = new List<TDelegate>();

        public void AddListener(TDelegate callback)
        {
            if (callback != null && !listeners.Contains(callback))
            {
                listeners.Add(callback);
            }
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        protected void Invoke(Action<TDelegate> call)
        {
            TDelegate[] now = listeners.ToArray();
            foreach (TDelegate listener in now)
            {
                call(listener);
            }
        }
    }

    public class Signal : BaseSignal<Action>
    {
        public void Dispatch()
        {
            Invoke(listener => listener());
        }
    }

    public class Signal<T> : BaseSignal<Action<T>>
    {
        public void Dispatch(T type1)
        {
            Invoke(listener => listener(type1));
        }
    }
}

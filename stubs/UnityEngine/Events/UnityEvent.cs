// Stand-in for Unity's UnityEngine.Events: UnityAction delegates and UnityEvent with runtime listeners and the
// persistent (inspector) calls a prefab file may list (target object, method name, mode, argument; Unity's names;
// a GameObject target with no m_TargetAssemblyTypeName means its first component that has the method).
// Invoke runs the persistent calls, then the runtime listeners in the order added; a listener added or removed
// during Invoke takes effect from the next Invoke. RemoveListener removes every equal listener.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public enum PersistentListenerMode
    {
        EventDefined = 0,
        Void = 1,
        Object = 2,
        Int = 3,
        Float = 4,
        String = 5,
        Bool = 6
    }

    /// <summary>
    /// Unity also has EditorAndRuntime = 1, which this stub leaves out; PersistentCall.Invoke
    /// checks only for Off, so any other stored state runs the call.
    /// </summary>
    public enum UnityEventCallState
    {
        Off = 0,
        RuntimeOnly = 2
    }

    [Serializable]
    public class ArgumentCache
    {
        [SerializeField] private Object m_ObjectArgument;
        [SerializeField] private int m_IntArgument;
        [SerializeField] private float m_FloatArgument;
        [SerializeField] private string m_StringArgument;
        [SerializeField] private bool m_BoolArgument;

        internal object Value(PersistentListenerMode mode)
        {
            switch (mode)
            {
                case PersistentListenerMode.Object: return m_ObjectArgument;
                case PersistentListenerMode.Int: return m_IntArgument;
                case PersistentListenerMode.Float: return m_FloatArgument;
                case PersistentListenerMode.String: return m_StringArgument;
                case PersistentListenerMode.Bool: return m_BoolArgument;
                default: return null;
            }
        }
    }

    [Serializable]
    public class PersistentCall
    {
        [SerializeField] private Object m_Target;
        [SerializeField] private string m_TargetAssemblyTypeName;
        [SerializeField] private string m_MethodName;
        [SerializeField] private PersistentListenerMode m_Mode = PersistentListenerMode.Void;
        [SerializeField] private ArgumentCache m_Arguments = new ArgumentCache();
        [SerializeField] private UnityEventCallState m_CallState = UnityEventCallState.RuntimeOnly;

        internal void Invoke(object[] eventArgs)
        {
            if (m_CallState == UnityEventCallState.Off || m_Target == null || string.IsNullOrEmpty(m_MethodName))
            {
                return;
            }
            object[] args;
            if (m_Mode == PersistentListenerMode.EventDefined)
            {
                args = eventArgs;
            }
            else if (m_Mode == PersistentListenerMode.Void)
            {
                args = new object[0];
            }
            else
            {
                args = new object[] { m_Arguments != null ? m_Arguments.Value(m_Mode) : null };
            }
            Object receiver = Receiver(args);
            MethodInfo method = receiver != null ? Find(receiver.GetType(), args) : null;
            if (method == null)
            {
                Debug.LogError("UnityEvent: no method " + m_MethodName + " on " + m_Target.name);
                return;
            }
            try
            {
                method.Invoke(receiver, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
            }
        }

        // A GameObject target stands for its component of m_TargetAssemblyTypeName (full or simple name, an
        // assembly-qualified name is cut at the comma), else itself if it has the method, else its first
        // component that has it.
        private Object Receiver(object[] args)
        {
            GameObject go = m_Target as GameObject;
            if (go == null)
            {
                return m_Target;
            }
            Component[] components = go.GetComponents<Component>();
            if (!string.IsNullOrEmpty(m_TargetAssemblyTypeName))
            {
                string name = m_TargetAssemblyTypeName.Split(',')[0].Trim();
                foreach (Component c in components)
                {
                    if (c.GetType().FullName == name || c.GetType().Name == name)
                    {
                        return c;
                    }
                }
                return null;
            }
            if (Find(typeof(GameObject), args) != null)
            {
                return go;
            }
            foreach (Component c in components)
            {
                if (Find(c.GetType(), args) != null)
                {
                    return c;
                }
            }
            return null;
        }

        private MethodInfo Find(Type type, object[] args)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != m_MethodName)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length != args.Length)
                    {
                        continue;
                    }
                    bool fits = true;
                    for (int i = 0; i < ps.Length; i++)
                    {
                        if (args[i] != null && !ps[i].ParameterType.IsInstanceOfType(args[i]))
                        {
                            fits = false;
                        }
                    }
                    if (fits)
                    {
                        return m;
                    }
                }
            }
            return null;
        }
    }

    [Serializable]
    public class PersistentCallGroup
    {
        [SerializeField] private List<PersistentCall> m_Calls = new List<PersistentCall>();

        internal List<PersistentCall> calls
        {
            get { return m_Calls; }
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private PersistentCallGroup m_PersistentCalls = new PersistentCallGroup();

        // Runtime listeners are not serialized (a clone starts without them, as in Unity).
        [NonSerialized] private List<Delegate> m_RuntimeCalls;

        private List<Delegate> Runtime
        {
            get
            {
                if (m_RuntimeCalls == null)
                {
                    m_RuntimeCalls = new List<Delegate>();
                }
                return m_RuntimeCalls;
            }
        }

        protected void AddDelegate(Delegate call)
        {
            if (call != null)
            {
                Runtime.Add(call);
            }
        }

        protected void RemoveDelegate(Delegate call)
        {
            Runtime.RemoveAll(d => d.Equals(call));
        }

        // Runs the persistent calls and returns the runtime listeners to call, both taken before any runs.
        protected Delegate[] Prepare(params object[] args)
        {
            Delegate[] runtime = Runtime.ToArray();
            if (m_PersistentCalls != null && m_PersistentCalls.calls != null)
            {
                foreach (PersistentCall call in m_PersistentCalls.calls.ToArray())
                {
                    if (call != null)
                    {
                        call.Invoke(args);
                    }
                }
            }
            return runtime;
        }

        public void RemoveAllListeners()
        {
            Runtime.Clear();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddDelegate(call); }
        public void RemoveListener(UnityAction call) { RemoveDelegate(call); }

        public void Invoke()
        {
            foreach (Delegate d in Prepare())
            {
                ((UnityAction)d)();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        /// <summary>
        /// Unlike Unity's UnityEvent&lt;T0&gt;, this stub has no RemoveListener; a listener can
        /// only be added here or cleared with RemoveAllListeners.
        /// </summary>
        public void AddListener(UnityAction<T0> call) { AddDelegate(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Prepare(arg0))
            {
                ((UnityAction<T0>)d)(arg0);
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        /// <summary>
        /// Unlike Unity, this stub has no AddListener or RemoveListener here, so Invoke runs only
        /// the persistent calls and no runtime listener can be added.
        /// </summary>
        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (Delegate d in Prepare(arg0, arg1))
            {
                ((UnityAction<T0, T1>)d)(arg0, arg1);
            }
        }
    }
}

// Stand-in for Unity's message dispatch: methods named Awake, Start, Update, OnEnable... are found by
// reflection on the most-derived declaration (any access), cached per type, and called once. An exception
// in a message is logged to stderr and the frame goes on, as in Unity. Also the by-name call used by
// animation events (like SendMessage: every MonoBehaviour of the object, enabled or not).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        // The most-derived method of that name taking no parameters, or taking one of type argType.
        internal static MethodInfo Find(Type type, string name, Type argType)
        {
            Dictionary<string, MethodInfo> byName;
            if (!cache.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo>();
                cache[type] = byName;
            }
            string key = argType == null ? name : name + "|" + argType.FullName;
            MethodInfo found;
            if (byName.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (argType == null ? ps.Length == 0 : ps.Length == 1 && ps[0].ParameterType == argType)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            byName[key] = found;
            return found;
        }

        internal static bool Has(Object target, string name)
        {
            return Find(target.GetType(), name, null) != null;
        }

        internal static void Send(Object target, string name)
        {
            MethodInfo m = Find(target.GetType(), name, null);
            if (m != null)
            {
                Invoke(m, target, null);
            }
        }

        internal static void Send(Object target, string name, bool arg)
        {
            MethodInfo m = Find(target.GetType(), name, typeof(bool));
            if (m != null)
            {
                Invoke(m, target, new object[] { arg });
            }
        }

        internal static void Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                CoreLog.Exception(e.InnerException ?? e);
            }
        }

        // Calls methodName on every MonoBehaviour of the object; the parameter is chosen by the method's
        // signature from the event's values, as Unity does for animation events.
        internal static bool SendAnimationEvent(GameObject go, AnimationEvent evt)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed)
                {
                    continue;
                }
                MethodInfo m = Find(mb.GetType(), evt.functionName, null);
                object[] args = null;
                if (m == null)
                {
                    Type[] candidates = { typeof(AnimationEvent), typeof(string), typeof(float), typeof(int), typeof(Object) };
                    object[] values = { evt, evt.stringParameter, evt.floatParameter, evt.intParameter, evt.objectReferenceParameter };
                    for (int i = 0; i < candidates.Length && m == null; i++)
                    {
                        m = Find(mb.GetType(), evt.functionName, candidates[i]);
                        args = new object[] { values[i] };
                    }
                }
                if (m != null)
                {
                    received = true;
                    Invoke(m, mb, args);
                }
            }
            if (!received)
            {
                CoreLog.Error("AnimationEvent '" + evt.functionName + "' on object '" + go.name + "' has no receiver!");
            }
            return received;
        }

        internal static void Clear()
        {
            cache.Clear();
        }
    }
}

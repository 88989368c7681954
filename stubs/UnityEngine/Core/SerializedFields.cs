// Stand-in for Unity's serializer field rules, shared by JsonUtility, Instantiate's clone and the Resources
// data files. A field is serialized when it is an instance field, not [NonSerialized], not readonly/const,
// public or marked [SerializeField], and of a serializable type: a primitive, string, enum, UnityEngine.Object
// reference, a [Serializable] class or struct, a stand-in value type (Vector3, Color...), or a
// one-dimensional array / List<T> of those. Fields come base class first. As in Unity, a new component and a
// ScriptableObject read from data get no null in them (FillDefaults).
// Extension for the stand-ins themselves (types in this assembly, e.g. Image, Text, AnimationClip): all
// their fields of a serializable type count, whatever their access, since they hold the inspector state
// behind properties; a stand-in marks runtime-only fields [NonSerialized].
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class SerializedFields
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, bool> serializable = new Dictionary<Type, bool>();

        internal static bool IsStandIn(Type t)
        {
            return t.Assembly == typeof(Object).Assembly;
        }

        static bool IsEngineBase(Type t)
        {
            return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Transform)
                || t == typeof(RectTransform) || t == typeof(GameObject) || t == typeof(ValueType);
        }

        internal static FieldInfo[] Of(Type type)
        {
            FieldInfo[] result;
            lock (cache)
            {
                if (cache.TryGetValue(type, out result))
                {
                    return result;
                }
            }
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            List<FieldInfo> fields = new List<FieldInfo>();
            foreach (Type t in chain)
            {
                bool standIn = IsStandIn(t);
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    if (!f.IsPublic && !standIn && !HasAttribute(f, "SerializeField"))
                    {
                        continue;
                    }
                    if (IsSerializableType(f.FieldType))
                    {
                        fields.Add(f);
                    }
                }
            }
            result = fields.ToArray();
            lock (cache)
            {
                cache[type] = result;
            }
            return result;
        }

        internal static bool HasAttribute(MemberInfo m, string name)
        {
            foreach (object a in m.GetCustomAttributes(true))
            {
                string n = a.GetType().Name;
                if (n == name || n == name + "Attribute")
                {
                    return true;
                }
            }
            return false;
        }

        internal static bool IsSerializableType(Type t)
        {
            bool result;
            lock (serializable)
            {
                if (serializable.TryGetValue(t, out result))
                {
                    return result;
                }
            }
            result = Compute(t, true);
            lock (serializable)
            {
                serializable[t] = result;
            }
            return result;
        }

        static bool Compute(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum)
            {
                return t != typeof(IntPtr) && t != typeof(UIntPtr);
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return allowCollection && t.GetArrayRank() == 1 && Compute(t.GetElementType(), false);
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return allowCollection && Compute(t.GetGenericArguments()[0], false);
            }
            if (t.IsInterface || t.IsAbstract || t.IsPointer || t.ContainsGenericParameters || typeof(Delegate).IsAssignableFrom(t))
            {
                return false;
            }
            if (t.Namespace != null && t.Namespace.StartsWith("System"))
            {
                return false;
            }
            if (t.IsValueType && IsStandIn(t))
            {
                return true;
            }
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        internal static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        // A new instance of a serializable class or struct, through its parameterless constructor when it has one.
        internal static object NewInstance(Type t)
        {
            if (t.IsValueType)
            {
                return Activator.CreateInstance(t);
            }
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null)
            {
                return ctor.Invoke(null);
            }
            return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }

        // Unity's serializer leaves no serialized field of a game type null: a string is empty, an array or
        // list is empty and a [Serializable] class is a new instance (to a depth of seven), before the data
        // (a file, a clone) is read into a new component or asset.
        internal static void FillDefaults(object o, int depth)
        {
            if (o == null || depth > 7 || IsStandIn(o.GetType()))
            {
                return;
            }
            foreach (FieldInfo f in Of(o.GetType()))
            {
                Type t = f.FieldType;
                if (t.IsValueType || f.GetValue(o) != null)
                {
                    continue;
                }
                if (t == typeof(string))
                {
                    f.SetValue(o, "");
                }
                else if (t.IsArray)
                {
                    f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                }
                else if (IsList(t))
                {
                    f.SetValue(o, Activator.CreateInstance(t));
                }
                else if (!typeof(Object).IsAssignableFrom(t))
                {
                    object value = NewInstance(t);
                    f.SetValue(o, value);
                    FillDefaults(value, depth + 1);
                }
            }
        }

        internal static void Clear()
        {
            lock (cache)
            {
                cache.Clear();
            }
            lock (serializable)
            {
                serializable.Clear();
            }
        }
    }
}

// Stand-in for Unity's Instantiate. A GameObject (or a component's whole GameObject) is cloned with its
// subtree: names (the root gets "(Clone)"), activity, tag, layer, transform values, components (enabled
// state kept) and their serialized fields (SerializedFields.cs) copied as Unity's serializer would:
// [Serializable] classes, arrays and lists deep-copied, references to objects inside the cloned tree pointed
// at the clones, references outside kept. Fields that are not serialized keep what the clone's constructor
// gave them. Awake / OnEnable run on the clone once it is fully built and parented, if active.
// A ScriptableObject is cloned the same way (Awake / OnEnable sent); other objects (materials...) are
// copied member by member.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const int MaxDepth = 10;

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (ReferenceEquals(original, null) || original.destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceGo = original as GameObject;
            Component sourceComponent = original as Component;
            if (sourceComponent != null)
            {
                sourceGo = sourceComponent.gameObject;
            }
            if (sourceGo != null)
            {
                return CloneTree(sourceGo, original, parent, worldPositionStays, position, rotation);
            }
            ScriptableObject so = original as ScriptableObject;
            if (so != null)
            {
                ScriptableObject copy = ScriptableObject.NewUninitialized(so.GetType());
                Dictionary<object, object> map = new Dictionary<object, object>(ReferenceComparer.Instance);
                map[so] = copy;
                CopyFields(so, copy, map);
                copy.name = so.name + "(Clone)";
                SceneRegistry.OnScriptableObjectReady(copy);
                return copy;
            }
            Object other = original.ShallowCopy();
            other.name = original.name + "(Clone)";
            return other;
        }

        static Object CloneTree(GameObject source, Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceComparer.Instance);
            List<Component> sources = new List<Component>();
            int templateMode = SceneRegistry.TemplateMode;
            SceneRegistry.TemplateMode = 0;
            try
            {
                return CloneTreeLive(source, original, parent, worldPositionStays, position, rotation, map, sources);
            }
            finally
            {
                SceneRegistry.TemplateMode = templateMode;
            }
        }

        static Object CloneTreeLive(GameObject source, Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation,
            Dictionary<object, object> map, List<Component> sources)
        {
            GameObject root = CloneNode(source, map, sources);
            root.name = source.name + "(Clone)";
            foreach (Component src in sources)
            {
                CopyFields(src, (Component)map[src], map);
            }

            // Without a parent, or with instantiateInWorldSpace, the clone keeps the original's world placement;
            // with a parent otherwise, its local values.
            Transform t = root.transform;
            Vector3 worldPos = source.transform.position;
            Vector3 worldEuler = source.transform.eulerAngles;
            t.AttachSilently(parent);
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            else if (worldPositionStays || parent == null)
            {
                t.position = worldPos;
                t.eulerAngles = worldEuler;
            }
            if (root.activeInHierarchy)
            {
                SceneRegistry.OnActivated(root);
            }
            object clone;
            map.TryGetValue(original, out clone);
            return (Object)clone;
        }

        static GameObject CloneNode(GameObject src, Dictionary<object, object> map, List<Component> sources)
        {
            GameObject g = new GameObject(src.name);
            g.SetActiveSilently(src.activeSelf);
            g.tag = src.tag;
            g.layer = src.layer;
            src.rectTransform.CopyValuesTo(g.rectTransform);
            map[src] = g;
            map[src.rectTransform] = g.rectTransform;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component copy = g.AddComponentSilently(c.GetType());
                Behaviour b = c as Behaviour;
                if (b != null)
                {
                    ((Behaviour)copy).SetEnabledSilently(b.enabled);
                }
                map[c] = copy;
                sources.Add(c);
            }
            foreach (Transform child in src.rectTransform.children)
            {
                GameObject childCopy = CloneNode(child.go, map, sources);
                childCopy.rectTransform.AttachSilently(g.rectTransform);
            }
            return g;
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields.Of(src.GetType()))
            {
                f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, map, 0));
            }
        }

        static object Copy(object value, Type type, Dictionary<object, object> map, int depth)
        {
            // A null field of a [Serializable] custom class stays null in the clone, whereas
            // Unity's serializer gives such a field a new instance.
            if (value == null)
            {
                return null;
            }
            Object o = value as Object;
            if (o != null)
            {
                object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type actual = value.GetType();
            if (actual.IsPrimitive || actual.IsEnum || value is string)
            {
                return value;
            }
            if (depth > MaxDepth)
            {
                return null;
            }
            Array array = value as Array;
            if (array != null)
            {
                Type element = actual.GetElementType();
                Array copy = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Copy(array.GetValue(i), element, map, depth + 1), i);
                }
                return copy;
            }
            if (SerializedFields.IsList(actual))
            {
                Type element = actual.GetGenericArguments()[0];
                IList copy = (IList)Activator.CreateInstance(actual);
                foreach (object item in (IList)value)
                {
                    copy.Add(Copy(item, element, map, depth + 1));
                }
                return copy;
            }
            if (actual.IsValueType)
            {
                if (SerializedFields.IsStandIn(actual))
                {
                    return value;
                }
                object boxed = value;
                foreach (FieldInfo f in SerializedFields.Of(actual))
                {
                    f.SetValue(boxed, Copy(f.GetValue(boxed), f.FieldType, map, depth + 1));
                }
                return boxed;
            }
            object instance = SerializedFields.NewInstance(actual);
            foreach (FieldInfo f in SerializedFields.Of(actual))
            {
                f.SetValue(instance, Copy(f.GetValue(value), f.FieldType, map, depth + 1));
            }
            return instance;
        }

        sealed class ReferenceComparer : IEqualityComparer<object>
        {
            internal static readonly ReferenceComparer Instance = new ReferenceComparer();

            public new bool Equals(object x, object y)
            {
                return ReferenceEquals(x, y);
            }

            public int GetHashCode(object obj)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
            }
        }
    }
}

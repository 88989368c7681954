// Stand-in for Unity's GameObject: a named node carrying components, the first of which is always its
// Transform (here always a RectTransform instance, see Transform.cs). Activity follows Unity: activeSelf,
// activeInHierarchy, and SetActive sending Awake / OnEnable / OnDisable through SceneRegistry.cs.
// A GameObject made while a Resources prefab is being read is a template: not in the live scene, no messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool isTemplate;
        internal RectTransform rectTransform;
        bool active = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        public GameObject(string name, params Type[] components)
        {
            base.SetObjectName(name);
            isTemplate = SceneRegistry.TemplateMode > 0;
            rectTransform = new RectTransform();
            rectTransform.go = this;
            this.components.Add(rectTransform);
            SceneRegistry.Register(this);
            if (components != null)
            {
                foreach (Type t in components)
                {
                    AddComponent(t);
                }
            }
        }

        public Transform transform
        {
            get { return rectTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any string is taken as a tag here, and CompareTag and FindGameObjectWithTag only compare
        /// strings, while Unity reports an error for a tag that is not defined in the project,
        /// whether it is being set, compared or searched for.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// Any int is stored here, while Unity's layer setter only takes 0 to 31 and logs an error
        /// for other values.
        /// </summary>
        public int layer { get; set; }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        // ---- activity ----

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed)
                {
                    return false;
                }
                for (Transform t = rectTransform; t != null; t = t.parentTransform)
                {
                    if (!t.go.active)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (value == active || destroyed)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            active = value;
            bool isActive = activeInHierarchy;
            if (wasActive && !isActive)
            {
                SceneRegistry.OnDeactivated(this);
            }
            else if (!wasActive && isActive)
            {
                SceneRegistry.OnActivated(this);
            }
        }

        internal void SetActiveSilently(bool value)
        {
            active = value;
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return rectTransform;
            }
            Component c = SceneRegistry.CreateComponent(componentType);
            c.go = this;
            components.Add(c);
            SceneRegistry.OnComponentAdded(c);
            return c;
        }

        internal Component AddComponentSilently(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return rectTransform;
            }
            Component c = SceneRegistry.CreateComponent(componentType);
            c.go = this;
            components.Add(c);
            SceneRegistry.RegisterComponent(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            CollectOwn(typeof(T), result);
            return result.ToArray();
        }

        void CollectOwn<T>(Type type, List<T> into)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    into.Add((T)(object)c);
                }
            }
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            List<Component> found = new List<Component>();
            CollectInChildren(type, includeInactive, found, true);
            return found.Count > 0 ? found[0] : null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            GetComponentsInChildren(includeInactive, result);
            return result.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            List<Component> found = new List<Component>();
            CollectInChildren(typeof(T), includeInactive, found, false);
            foreach (Component c in found)
            {
                results.Add((T)(object)c);
            }
        }

        // Depth first, this object first, children in sibling order; inactive objects skipped unless asked.
        internal void CollectInChildren(Type type, bool includeInactive, List<Component> into, bool firstOnly)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            CollectSubtree(this, type, includeInactive, into, firstOnly);
        }

        static bool CollectSubtree(GameObject g, Type type, bool includeInactive, List<Component> into, bool firstOnly)
        {
            if (!includeInactive && !g.active)
            {
                return false;
            }
            foreach (Component c in g.components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    into.Add(c);
                    if (firstOnly)
                    {
                        return true;
                    }
                }
            }
            foreach (Transform child in g.rectTransform.children.ToArray())
            {
                if (CollectSubtree(child.go, type, includeInactive, into, firstOnly))
                {
                    return true;
                }
            }
            return false;
        }

        public T GetComponentInParent<T>()
        {
            return GetComponentInParent<T>(false);
        }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInParent(typeof(T), includeInactive);
        }

        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            for (Transform t = rectTransform; t != null; t = t.parentTransform)
            {
                if (!includeInactive && !t.go.activeInHierarchy)
                {
                    continue;
                }
                Component c = t.go.GetComponent(type);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        // ---- finding live objects ----

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject g in SceneRegistry.LiveObjects())
            {
                if (g.activeInHierarchy && g.tag == tag)
                {
                    return g;
                }
            }
            return null;
        }
    }
}

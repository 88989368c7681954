// Stand-in for Zenject's DiContainer, its fluent binders, [Inject] and ZenjectException: a small working container
// with the binding chains the game's installers use (Bind<T>/Bind(types) .To/ToSelf .FromInstance/FromComponentInHierarchy/
// FromComponentInNewPrefab/FromComponentsInNewPrefabResource..UnderTransform/FromResolve .AsSingle .NonLazy
// .CopyIntoAllSubContainers), Resolve, Inject, and the Instantiate* calls. Members marked [Inject] (fields, properties,
// methods, private too, base classes first) are filled. Prefabs are instantiated under an inactive parent, injected,
// then moved to their parent, so Awake already sees the injected members.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    /// <summary>
    /// Unlike Zenject's attribute, this one carries no Id or Optional setting, so every marked
    /// member or parameter must resolve, and one without a binding throws.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Constructor)]
    public class InjectAttribute : Attribute
    {
    }

    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message)
        {
        }
    }

    public class DiContainer
    {
        readonly Dictionary<Type, List<Binding>> bindings = new Dictionary<Type, List<Binding>>();
        readonly List<Binding> allBindings = new List<Binding>();
        readonly HashSet<object> injected = new HashSet<object>(ReferenceEqualityComparer.Instance);

        public DiContainer()
        {
            Bind<DiContainer>().FromInstance(this);
            injected.Add(this);
        }

        // ---- binding ----

        public FromBinder Bind<TContract>()
        {
            return Bind(typeof(TContract));
        }

        public FromBinder Bind(params Type[] contractTypes)
        {
            Binding b = new Binding(new List<Type>(contractTypes));
            allBindings.Add(b);
            foreach (Type t in contractTypes)
            {
                List<Binding> list;
                if (!bindings.TryGetValue(t, out list))
                {
                    list = new List<Binding>();
                    bindings[t] = list;
                }
                list.Add(b);
            }
            return new FromBinder(b);
        }

        // Creates the NonLazy bindings' instances (the scene context calls it after all installers ran).
        public void ResolveRoots()
        {
            foreach (Binding b in allBindings.ToArray())
            {
                if (b.NonLazy)
                {
                    foreach (Type contract in b.Contracts)
                    {
                        Get(b, contract);
                    }
                }
            }
        }

        // ---- resolving ----

        public TContract Resolve<TContract>()
        {
            return (TContract)Resolve(typeof(TContract));
        }

        public object Resolve(Type contractType)
        {
            List<Binding> list;
            if (!bindings.TryGetValue(contractType, out list) || list.Count == 0)
            {
                throw new ZenjectException("Unable to resolve '" + contractType.FullName + "'.");
            }
            if (list.Count > 1)
            {
                throw new ZenjectException("Found multiple matches when only one was expected for type '" + contractType.FullName + "'.");
            }
            return Get(list[0], contractType);
        }

        object Get(Binding b, Type contract)
        {
            object result;
            if (b.Cached && b.Instances.TryGetValue(contract, out result))
            {
                return result;
            }
            Type concrete = b.Concrete ?? contract;
            switch (b.Kind)
            {
                case Binding.Source.Instance:
                    result = b.Instance;
                    break;
                case Binding.Source.Hierarchy:
                    result = FindInHierarchy(concrete, b.IncludeInactive);
                    if (result == null)
                    {
                        throw new ZenjectException("Unable to resolve '" + contract.FullName + "': no component of type '" + concrete.FullName + "' in the scene.");
                    }
                    break;
                case Binding.Source.Prefab:
                case Binding.Source.PrefabResource:
                    result = FromPrefab(b, concrete);
                    break;
                case Binding.Source.Resolve:
                    result = Resolve(concrete);
                    break;
                default:
                    if (typeof(Component).IsAssignableFrom(concrete))
                    {
                        throw new ZenjectException("Unable to resolve '" + contract.FullName + "': component type '" + concrete.FullName + "' bound without a From method.");
                    }
                    result = Create(concrete, b.Cached ? b : null, contract);
                    break;
            }
            if (b.Cached)
            {
                // Instances are kept per contract type, so a binding of several contracts that
                // creates plain objects makes one object per contract, where Zenject's AsSingle
                // shares a single instance among them.
                b.Instances[contract] = result;
            }
            EnsureInjected(result);
            return result;
        }

        object FromPrefab(Binding b, Type concrete)
        {
            GameObject go = b.Cached ? b.PrefabInstance : null;
            if (go == null)
            {
                Object prefab = b.Prefab;
                if (b.Kind == Binding.Source.PrefabResource)
                {
                    prefab = Resources.Load<GameObject>(b.ResourcePath);
                    if (prefab == null)
                    {
                        throw new ZenjectException("Unable to resolve '" + concrete.FullName + "': no prefab resource at '" + b.ResourcePath + "'.");
                    }
                }
                go = InstantiatePrefabInternal(prefab, b.Parent, delegate(GameObject clone)
                {
                    if (b.Cached)
                    {
                        b.PrefabInstance = clone;
                    }
                });
            }
            Component c = go.GetComponentInChildren(concrete, true);
            if (c == null)
            {
                throw new ZenjectException("Unable to resolve '" + concrete.FullName + "': prefab '" + go.name + "' has no such component.");
            }
            return c;
        }

        static object FindInHierarchy(Type type, bool includeInactive)
        {
            foreach (GameObject root in SceneRoots())
            {
                Component c = root.GetComponentInChildren(type, includeInactive);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        // The live scene's root objects, in the order the engine lists them.
        internal static List<GameObject> SceneRoots()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in Object.FindObjectsOfType<GameObject>(true))
            {
                if (go.transform.parent == null)
                {
                    roots.Add(go);
                }
            }
            return roots;
        }

        // ---- creating plain objects (constructor with the most parameters, then members) ----

        object Create(Type type, Binding cacheIn, Type contract)
        {
            ConstructorInfo best = null;
            ConstructorInfo[] ctors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public);
            if (ctors.Length == 0)
            {
                ctors = type.GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic);
            }
            // Unlike Zenject, which prefers a constructor marked [Inject], this stub ignores the
            // attribute on constructors and takes the one with the most parameters; on a tie, the
            // first one listed wins.
            foreach (ConstructorInfo c in ctors)
            {
                if (best == null || c.GetParameters().Length > best.GetParameters().Length)
                {
                    best = c;
                }
            }
            object result;
            if (best == null)
            {
                if (!type.IsValueType)
                {
                    throw new ZenjectException("Unable to create '" + type.FullName + "': no constructor.");
                }
                result = Activator.CreateInstance(type);
            }
            else
            {
                result = best.Invoke(ResolveArguments(best.GetParameters()));
            }
            if (cacheIn != null)
            {
                cacheIn.Instances[contract] = result;
            }
            injected.Add(result);
            InjectMembers(result);
            return result;
        }

        object[] ResolveArguments(ParameterInfo[] parameters)
        {
            object[] args = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                args[i] = Resolve(parameters[i].ParameterType);
            }
            return args;
        }

        // ---- injecting ----

        public void Inject(object injectable)
        {
            injected.Add(injectable);
            InjectMembers(injectable);
        }

        internal void EnsureInjected(object obj)
        {
            if (obj != null && injected.Add(obj))
            {
                InjectMembers(obj);
            }
        }

        void InjectMembers(object obj)
        {
            List<Type> chain = new List<Type>();
            for (Type t = obj.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (f.IsDefined(typeof(InjectAttribute), true))
                    {
                        f.SetValue(obj, Resolve(f.FieldType));
                    }
                }
                foreach (PropertyInfo p in t.GetProperties(flags))
                {
                    if (p.IsDefined(typeof(InjectAttribute), true))
                    {
                        MethodInfo setter = p.GetSetMethod(true);
                        if (setter == null)
                        {
                            throw new ZenjectException("Cannot inject property '" + p.Name + "' of '" + t.FullName + "': it has no setter.");
                        }
                        setter.Invoke(obj, new object[] { Resolve(p.PropertyType) });
                    }
                }
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.IsDefined(typeof(InjectAttribute), true))
                    {
                        m.Invoke(obj, ResolveArguments(m.GetParameters()));
                    }
                }
            }
        }

        // Injects every MonoBehaviour of the tree under root, in hierarchy order.
        internal void InjectGameObject(GameObject root)
        {
            MonoBehaviour[] behaviours = root.GetComponentsInChildren<MonoBehaviour>(true);
            List<MonoBehaviour> fresh = new List<MonoBehaviour>();
            foreach (MonoBehaviour mb in behaviours)
            {
                if (injected.Add(mb))
                {
                    fresh.Add(mb);
                }
            }
            foreach (MonoBehaviour mb in fresh)
            {
                InjectMembers(mb);
            }
        }

        // ---- instantiating components and prefabs ----

        public T InstantiateComponent<T>(GameObject gameObject) where T : Component
        {
            T c = gameObject.AddComponent<T>();
            Inject(c);
            return c;
        }

        public GameObject InstantiatePrefab(Object prefab, Transform parentTransform)
        {
            return InstantiatePrefabInternal(prefab, parentTransform, null);
        }

        public T InstantiatePrefabForComponent<T>(Object prefab, Transform parentTransform)
        {
            GameObject go = InstantiatePrefabInternal(prefab, parentTransform, null);
            object c = go.GetComponentInChildren(typeof(T), true);
            if (c == null)
            {
                throw new ZenjectException("Prefab '" + go.name + "' has no component of type '" + typeof(T).FullName + "'.");
            }
            return (T)c;
        }

        // Clones the prefab under a temporary inactive parent (no Awake yet), lets the caller keep the clone,
        // injects its tree, then moves it under its parent, where it wakes as Instantiate would have made it.
        GameObject InstantiatePrefabInternal(Object prefab, Transform parent, Action<GameObject> created)
        {
            if (prefab == null)
            {
                throw new ZenjectException("Cannot instantiate a null prefab.");
            }
            GameObject template = prefab as GameObject;
            if (template == null)
            {
                template = ((Component)prefab).gameObject;
            }
            GameObject holder = new GameObject("Zenject.InactivePrefabParent");
            holder.SetActive(false);
            GameObject clone = Object.Instantiate(template, holder.transform);
            if (created != null)
            {
                created(clone);
            }
            InjectGameObject(clone);
            clone.transform.SetParent(parent, false);
            Object.DestroyImmediate(holder);
            return clone;
        }
    }

    // One binding statement: its contract types, how the instance is made, and its scope.
    internal class Binding
    {
        internal enum Source { New, Instance, Hierarchy, Prefab, PrefabResource, Resolve }

        internal readonly List<Type> Contracts;
        internal Type Concrete;
        internal Source Kind = Source.New;
        internal object Instance;
        internal bool IncludeInactive;
        internal Object Prefab;
        internal string ResourcePath;
        internal Transform Parent;
        internal bool Cached;
        internal bool NonLazy;
        internal GameObject PrefabInstance;
        internal readonly Dictionary<Type, object> Instances = new Dictionary<Type, object>();

        internal Binding(List<Type> contracts)
        {
            Contracts = contracts;
        }
    }

    // All of Zenject's binder steps collapsed into one fluent class.
    public class FromBinder
    {
        readonly Binding binding;

        internal FromBinder(Binding binding)
        {
            this.binding = binding;
        }

        public FromBinder To<TConcrete>()
        {
            binding.Concrete = typeof(TConcrete);
            return this;
        }

        public FromBinder ToSelf()
        {
            binding.Concrete = null;
            return this;
        }

        public FromBinder FromInstance(object instance)
        {
            binding.Kind = Binding.Source.Instance;
            binding.Instance = instance;
            binding.Cached = true;
            return this;
        }

        public FromBinder FromComponentInHierarchy(bool includeInactive = true)
        {
            binding.Kind = Binding.Source.Hierarchy;
            binding.IncludeInactive = includeInactive;
            return this;
        }

        public FromBinder FromComponentInNewPrefab(Object prefab)
        {
            binding.Kind = Binding.Source.Prefab;
            binding.Prefab = prefab;
            return this;
        }

        public FromBinder FromComponentsInNewPrefabResource(string resourcePath)
        {
            binding.Kind = Binding.Source.PrefabResource;
            binding.ResourcePath = resourcePath;
            return this;
        }

        public FromBinder UnderTransform(Transform parent)
        {
            binding.Parent = parent;
            return this;
        }

        public FromBinder FromResolve()
        {
            binding.Kind = Binding.Source.Resolve;
            return this;
        }

        public FromBinder AsSingle()
        {
            binding.Cached = true;
            return this;
        }

        public FromBinder NonLazy()
        {
            binding.NonLazy = true;
            return this;
        }

        // No sub-containers exist here.
        public FromBinder CopyIntoAllSubContainers()
        {
            return this;
        }
    }
}

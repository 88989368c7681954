// Stand-in for Unity's scene and player loop: the registry of live objects (roots in order, all objects,
// all components in creation order), the lifecycle messages (Awake / OnEnable when an object becomes active,
// OnDisable when it stops being so, Start before the first Update, OnDestroy), the frame
// (Start, FixedUpdate, Update, coroutines, animations, LateUpdate, end-of-frame coroutines, destroys) and quit.
// Objects made while a prefab is read (TemplateMode > 0) are templates: not registered, never sent messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Every list here is static and shared by all calls. Frame works on copies of the component
    /// list: components added during Start, FixedUpdate or Update are first seen by the animation
    /// and LateUpdate steps, and a new MonoBehaviour gets no LateUpdate until it has started on a
    /// later frame. Messages go through Messages.Send, guarded by the awoken, onEnableSent and
    /// started flags, so Awake and Start go out once and OnEnable only goes out again after an
    /// OnDisable. Zero-delay destroys wait in the pending list until the end of the frame. Reset
    /// empties the lists and the coroutine state without sending any message.
    /// </summary>
    internal static class SceneRegistry
    {
        internal static int TemplateMode;

        static readonly List<Transform> roots = new List<Transform>();
        static readonly List<Transform> templateRoots = new List<Transform>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();

        // ---- registry ----

        internal static void Register(GameObject g)
        {
            if (g.isTemplate)
            {
                templateRoots.Add(g.rectTransform);
                return;
            }
            objects.Add(g);
            roots.Add(g.rectTransform);
            components.Add(g.rectTransform);
        }

        internal static void RegisterComponent(Component c)
        {
            if (!c.go.isTemplate)
            {
                components.Add(c);
            }
        }

        internal static List<Transform> RootsOf(GameObject g)
        {
            return g.isTemplate ? templateRoots : roots;
        }

        internal static IEnumerable<GameObject> Roots
        {
            get
            {
                List<GameObject> result = new List<GameObject>();
                foreach (Transform t in roots)
                {
                    result.Add(t.go);
                }
                return result;
            }
        }

        internal static GameObject[] LiveObjects()
        {
            return objects.ToArray();
        }

        internal static IEnumerable<Object> FindLive(Type type, bool includeInactive)
        {
            if (type == typeof(GameObject))
            {
                foreach (GameObject g in objects.ToArray())
                {
                    if (!g.destroyed && (includeInactive || g.activeInHierarchy))
                    {
                        yield return g;
                    }
                }
                yield break;
            }
            foreach (Component c in components.ToArray())
            {
                if (!c.destroyed && type.IsInstanceOfType(c) && (includeInactive || c.go.activeInHierarchy))
                {
                    yield return c;
                }
            }
        }

        internal static Component CreateComponent(Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
            {
                throw new ArgumentException("AddComponent: " + type.FullName + " is not a concrete Component type");
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            SerializedFields.FillDefaults(c, 0);
            return c;
        }

        // ---- lifecycle ----

        internal static void OnComponentAdded(Component c)
        {
            RegisterComponent(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !c.go.isTemplate && c.go.activeInHierarchy)
            {
                Wake(mb);
                if (mb.enabled && c.go.activeInHierarchy && !mb.destroyed)
                {
                    Enable(mb);
                }
            }
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Send(mb, "Awake");
            }
        }

        static void Enable(MonoBehaviour mb)
        {
            if (!mb.onEnableSent)
            {
                mb.onEnableSent = true;
                Messages.Send(mb, "OnEnable");
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (mb.onEnableSent)
            {
                mb.onEnableSent = false;
                Messages.Send(mb, "OnDisable");
            }
        }

        // g has just become active in the hierarchy: Awake (first time) and OnEnable through its active subtree.
        internal static void OnActivated(GameObject g)
        {
            if (g.isTemplate || g.destroyed || !g.activeSelf)
            {
                return;
            }
            foreach (Component c in g.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed || !g.activeInHierarchy)
                {
                    continue;
                }
                Wake(mb);
                if (mb.enabled && g.activeInHierarchy && !mb.destroyed)
                {
                    Enable(mb);
                }
            }
            foreach (Transform child in g.rectTransform.children.ToArray())
            {
                if (g.activeInHierarchy)
                {
                    OnActivated(child.go);
                }
            }
        }

        // g has just stopped being active in the hierarchy: OnDisable and coroutines stopped through the
        // part of its subtree that was active.
        internal static void OnDeactivated(GameObject g)
        {
            if (g.isTemplate)
            {
                return;
            }
            foreach (Component c in g.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    Disable(mb);
                    Coroutines.StopAll(mb);
                }
            }
            foreach (Transform child in g.rectTransform.children.ToArray())
            {
                if (child.go.activeSelf)
                {
                    OnDeactivated(child.go);
                }
            }
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.go == null || mb.go.isTemplate || mb.destroyed || !mb.go.activeInHierarchy)
            {
                return;
            }
            if (mb.enabled)
            {
                Wake(mb);
                Enable(mb);
            }
            else
            {
                Disable(mb);
            }
        }

        internal static void OnScriptableObjectReady(ScriptableObject so)
        {
            Messages.Send(so, "Awake");
            Messages.Send(so, "OnEnable");
        }

        // ---- destroying ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (delay <= 0f)
            {
                if (obj.destroyPending)
                {
                    return;
                }
                obj.destroyPending = true;
                pendingDestroys.Add(new KeyValuePair<Object, float>(obj, -1f));
            }
            else
            {
                pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
            }
        }

        static void ProcessDestroys()
        {
            for (int round = 0; round < 10; round++)
            {
                List<Object> due = new List<Object>();
                for (int i = pendingDestroys.Count - 1; i >= 0; i--)
                {
                    KeyValuePair<Object, float> p = pendingDestroys[i];
                    if (p.Value < 0f || Time.time >= p.Value)
                    {
                        due.Insert(0, p.Key);
                        pendingDestroys.RemoveAt(i);
                    }
                }
                if (due.Count == 0)
                {
                    return;
                }
                foreach (Object o in due)
                {
                    DestroyNow(o, false);
                }
            }
        }

        internal static void DestroyNow(Object obj, bool immediate)
        {
            if (obj.destroyed)
            {
                return;
            }
            GameObject g = obj as GameObject;
            if (g != null)
            {
                DestroyGameObject(g, true);
                return;
            }
            if (obj is Transform)
            {
                CoreLog.Error("Destroying the Transform of '" + obj.name + "' is not allowed; destroy the GameObject instead");
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !c.go.isTemplate)
                {
                    Disable(mb);
                    if (mb.awoken)
                    {
                        Messages.Send(mb, "OnDestroy");
                    }
                    Coroutines.StopAll(mb);
                }
                c.destroyed = true;
                c.go.components.Remove(c);
                components.Remove(c);
                return;
            }
            ScriptableObject so = obj as ScriptableObject;
            if (so != null)
            {
                Messages.Send(so, "OnDisable");
                Messages.Send(so, "OnDestroy");
            }
            obj.destroyed = true;
        }

        static void DestroyGameObject(GameObject g, bool sendMessages)
        {
            if (g.destroyed)
            {
                return;
            }
            if (sendMessages && !g.isTemplate)
            {
                if (g.activeInHierarchy)
                {
                    OnDeactivated(g);
                }
                SendOnDestroy(g);
            }
            g.rectTransform.Siblings().Remove(g.rectTransform);
            g.rectTransform.parentTransform = null;
            MarkDestroyed(g);
        }

        static void SendOnDestroy(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.awoken && !mb.destroyed)
                {
                    Messages.Send(mb, "OnDestroy");
                }
            }
            foreach (Transform child in g.rectTransform.children.ToArray())
            {
                SendOnDestroy(child.go);
            }
        }

        static void MarkDestroyed(GameObject g)
        {
            foreach (Transform child in g.rectTransform.children.ToArray())
            {
                MarkDestroyed(child.go);
            }
            foreach (Component c in g.components)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    Coroutines.StopAll(mb);
                }
                c.destroyed = true;
                components.Remove(c);
            }
            g.destroyed = true;
            objects.Remove(g);
            roots.Remove(g.rectTransform);
            templateRoots.Remove(g.rectTransform);
        }

        // ---- the frame ----

        internal static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.NextFrame();

            Component[] all = components.ToArray();
            foreach (Component c in all)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.started && mb.awoken && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Messages.Send(mb, "Start");
                }
            }
            // In this stub, FixedUpdate goes out exactly once per Frame call, just before Update,
            // whatever deltaTime is. Unity instead runs it on its fixed timestep, which can mean
            // zero or several calls in one frame.
            CallOnStarted(all, "FixedUpdate");
            CallOnStarted(all, "Update");
            Coroutines.ResumeAfterUpdate();
            foreach (Component c in components.ToArray())
            {
                Animation a = c as Animation;
                if (a != null && a.isActiveAndEnabled)
                {
                    a.Tick(Time.deltaTime);
                }
                Animator r = c as Animator;
                if (r != null && r.isActiveAndEnabled)
                {
                    r.Tick(Time.deltaTime);
                }
            }
            CallOnStarted(components.ToArray(), "LateUpdate");
            Coroutines.ResumeEndOfFrame();
            ProcessDestroys();
        }

        static void CallOnStarted(Component[] all, string message)
        {
            foreach (Component c in all)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.started && mb.isActiveAndEnabled && Messages.Has(mb, message))
                {
                    Messages.Send(mb, message);
                }
            }
        }

        // ---- quit and reset ----

        internal static void Quit()
        {
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.awoken && mb.isActiveAndEnabled)
                {
                    live.Add(mb);
                }
            }
            foreach (MonoBehaviour mb in live)
            {
                if (!mb.destroyed)
                {
                    Messages.Send(mb, "OnApplicationPause", true);
                }
            }
            foreach (MonoBehaviour mb in live)
            {
                if (!mb.destroyed)
                {
                    Messages.Send(mb, "OnApplicationQuit");
                }
            }
            PlayerPrefs.Save();
            foreach (Transform t in roots.ToArray())
            {
                DestroyGameObject(t.go, true);
            }
            ProcessDestroys();
        }

        internal static void Reset()
        {
            foreach (GameObject g in objects.ToArray())
            {
                MarkDestroyed(g);
            }
            foreach (Transform t in templateRoots.ToArray())
            {
                MarkDestroyed(t.go);
            }
            roots.Clear();
            templateRoots.Clear();
            objects.Clear();
            components.Clear();
            pendingDestroys.Clear();
            TemplateMode = 0;
            Coroutines.Clear();
        }
    }
}

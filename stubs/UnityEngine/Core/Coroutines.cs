// Stand-in for Unity's coroutines and yield instructions (Coroutine, YieldInstruction, WaitForSeconds,
// WaitForSecondsRealtime, WaitForEndOfFrame, WaitUntil, WaitWhile, CustomYieldInstruction).
// StartCoroutine runs the first step at once. A yielded IEnumerator (CustomYieldInstruction included) runs
// nested at once; a yielded Coroutine is waited for; WaitForSeconds waits scaled time, WaitForEndOfFrame
// until after LateUpdate; null, a number or anything else waits one frame. The frame loop (SceneRegistry.Frame)
// resumes them after Update. A coroutine stops when its MonoBehaviour's object is deactivated or destroyed.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float seconds;
        /// <summary>
        /// The deadline is fixed on the first check and never cleared, so an instance yielded a
        /// second time stops waiting at once, while Unity's WaitForSecondsRealtime clears its
        /// deadline when a wait ends, so one instance can be yielded again.
        /// </summary>
        float until = -1f;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }

        public override bool keepWaiting
        {
            get
            {
                if (until < 0f)
                {
                    until = Time.realtimeSinceStartup + seconds;
                }
                return Time.realtimeSinceStartup < until;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !predicate(); }
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return predicate(); }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly List<Coroutine> waiters = new List<Coroutine>();
        internal bool done;

        // What the coroutine waits for: a frame after waitFrame, a scaled time, the end of the frame, another coroutine.
        internal int waitFrame;
        internal float waitUntilTime = -1f;
        internal bool waitEndOfFrame;
        internal Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator root)
        {
            this.owner = owner;
            this.root = root;
            stack.Push(root);
        }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                CoreLog.Error("StartCoroutine: routine is null");
                return null;
            }
            if (owner.gameObject.isTemplate || !owner.gameObject.activeInHierarchy)
            {
                CoreLog.Error("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            running.Add(co);
            Step(co);
            return co;
        }

        // Runs the coroutine until it waits or ends.
        static void Step(Coroutine co)
        {
            co.waitFor = null;
            co.waitEndOfFrame = false;
            co.waitUntilTime = -1f;
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    CoreLog.Exception(e);
                    Finish(co);
                    return;
                }
                if (co.done)
                {
                    return;
                }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                IEnumerator nested = current as IEnumerator;
                if (nested != null)
                {
                    co.stack.Push(nested);
                    continue;
                }
                Coroutine other = current as Coroutine;
                if (other != null)
                {
                    if (other.done)
                    {
                        continue;
                    }
                    co.waitFor = other;
                    other.waiters.Add(co);
                    return;
                }
                co.waitFrame = Time.frameCount;
                WaitForSeconds seconds = current as WaitForSeconds;
                if (seconds != null)
                {
                    co.waitUntilTime = Time.time + seconds.seconds;
                }
                else if (current is WaitForEndOfFrame)
                {
                    co.waitEndOfFrame = true;
                }
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            if (co.done)
            {
                return;
            }
            co.done = true;
            co.stack.Clear();
            running.Remove(co);
            Coroutine[] waiters = co.waiters.ToArray();
            co.waiters.Clear();
            foreach (Coroutine w in waiters)
            {
                if (!w.done && w.waitFor == co)
                {
                    Step(w);
                }
            }
        }

        // After Update: resumes those whose frame or time has come.
        internal static void ResumeAfterUpdate()
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done || co.waitFor != null || co.waitEndOfFrame || co.waitFrame >= Time.frameCount)
                {
                    continue;
                }
                if (co.waitUntilTime >= 0f && Time.time < co.waitUntilTime)
                {
                    continue;
                }
                Step(co);
            }
        }

        internal static void ResumeEndOfFrame()
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (!co.done && co.waitEndOfFrame)
                {
                    Step(co);
                }
            }
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.owner == owner && co.root == routine)
                {
                    Finish(co);
                }
            }
        }

        internal static void Stop(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null && routine.owner == owner)
            {
                Finish(routine);
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (ReferenceEquals(co.owner, owner))
                {
                    Finish(co);
                }
            }
        }

        internal static void Clear()
        {
            running.Clear();
        }
    }
}

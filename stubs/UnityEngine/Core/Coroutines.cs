// Stand-in for the engine's coroutine scheduler and yield instructions (Coroutine, WaitForSeconds,
// WaitForSecondsRealtime, WaitForEndOfFrame, WaitForFixedUpdate, WaitUntil, WaitWhile, CustomYieldInstruction).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal Coroutine parent, child; // child: a nested IEnumerator run as part of this coroutine
        internal object wait;             // what it yielded last
        internal int waitFrame;           // frame of that yield
        internal double waitUntil;
        internal Coroutine waitingOn;
        internal bool done;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    /// <summary>
    /// Ready has no case for this type, so it falls to the default and the coroutine resumes on the
    /// next frame after Update, unlike Unity, which resumes it after FixedUpdate.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly double until;
        public float waitTime { get; set; }
        /// <summary>
        /// The end time is fixed here from waitTime, so assigning waitTime later does not move it,
        /// unlike Unity's version, which reads waitTime when the wait is first checked.
        /// </summary>
        public WaitForSecondsRealtime(float time) { waitTime = time; until = Time.s_Unscaled + time; }
        public override bool keepWaiting => Time.s_Unscaled < until - 1e-6;
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    internal static class Coroutines
    {
        internal static List<Coroutine> all = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine is null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (owner.m_Destroyed || !owner.m_GO.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, method = method };
            all.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var co in all.ToArray())
                if (co.owner == (object)owner && co.parent is null && !co.done && match(co)) Kill(co);
        }

        static void Kill(Coroutine co)
        {
            for (var c = co; c != null; c = c.child) c.done = true;
        }

        // Runs the coroutine to its next yield and records what it waits for.
        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                bool more;
                try { more = co.routine.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; }
                if (co.done) return;
                if (!more) { Finish(co); return; }
                object y = co.routine.Current;
                co.wait = y; co.waitFrame = Time.frameCount; co.waitingOn = null;
                switch (y)
                {
                    case WaitForSeconds w: co.waitUntil = Time.s_Time + w.seconds; return;
                    case Coroutine c:
                        if (c.done) continue;
                        co.waitingOn = c; return;
                    case IEnumerator e when !(y is CustomYieldInstruction):
                        var child = new Coroutine { owner = co.owner, routine = e, parent = co };
                        co.child = child; co.waitingOn = child;
                        all.Add(child);
                        Advance(child);
                        if (child.done) continue;
                        return;
                    default: return;
                }
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            if (co.parent != null) co.parent.child = null;
            foreach (var w in all.ToArray())
                if (!w.done && w.waitingOn == co) Advance(w);
        }

        static bool Ready(Coroutine co)
        {
            if (co.waitingOn != null || co.wait is WaitForEndOfFrame || Time.frameCount <= co.waitFrame) return false;
            switch (co.wait)
            {
                case WaitForSeconds _: return Time.s_Time >= co.waitUntil - 1e-6;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        // After Update: every coroutine whose wait is over resumes, in start order.
        internal static void RunFrame()
        {
            foreach (var co in all.ToArray()) if (!co.done && Ready(co)) Advance(co);
            all.RemoveAll(c => c.done);
        }

        internal static void RunEndOfFrame()
        {
            foreach (var co in all.ToArray())
                if (!co.done && co.waitingOn is null && co.wait is WaitForEndOfFrame) Advance(co);
        }
    }
}

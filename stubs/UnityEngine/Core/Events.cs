// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent. Listeners added while a scene or
// prefab is being set up (EngineHost) stand for the scene file's persistent calls and are copied by Instantiate.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<(Delegate call, bool persistent)> calls = new List<(Delegate, bool)>();
        /// <summary>
        /// Unity's AddListener only ever adds runtime listeners. Here, a listener added while
        /// EngineHost.Authoring is true is stored as persistent instead, so RemoveAllListeners
        /// keeps it and GetPersistentEventCount counts it.
        /// </summary>
        protected void Add(Delegate d) => calls.Add((d, EngineHost.Authoring));
        protected void Remove(Delegate d)
        {
            int i = calls.FindLastIndex(c => c.call.Equals(d));
            if (i >= 0) calls.RemoveAt(i);
        }
        public void RemoveAllListeners() => calls.RemoveAll(c => !c.persistent);
        public int GetPersistentEventCount() => calls.FindAll(c => c.persistent).Count;
        protected void Raise(Action<Delegate> call)
        {
            foreach (var c in calls.ToArray()) call(c.call);
        }
        // Copy for Instantiate: persistent calls only, targets inside the copied hierarchy remapped.
        internal UnityEventBase CloneFor(Func<object, object> remap)
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.calls = new List<(Delegate, bool)>();
            foreach (var c in calls)
            {
                if (!c.persistent) continue;
                var d = c.call;
                if (d.Target is Object o && remap(o) is object t && !ReferenceEquals(t, o))
                    d = Delegate.CreateDelegate(d.GetType(), t, d.Method);
                copy.calls.Add((d, true));
            }
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() => Raise(d => ((UnityAction)d)());
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 a) => Raise(d => ((UnityAction<T0>)d)(a));
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => Remove(call);
        public void Invoke(T0 a, T1 b) => Raise(d => ((UnityAction<T0, T1>)d)(a, b));
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1, T2> call) => Remove(call);
        public void Invoke(T0 a, T1 b, T2 c) => Raise(d => ((UnityAction<T0, T1, T2>)d)(a, b, c));
    }
}

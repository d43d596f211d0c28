// Stand-in for NatCorder's main-thread dispatcher: actions run in the next frame's Update of a hidden, persistent object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace NatCorder.Dispatch
{
    public sealed class MainDispatcher : IDispatcher
    {
        public void Dispatch(Action action) { NatCorderRunner.Instance.Pending.Enqueue(action); }

        public void Dispose() { }
    }

    internal sealed class NatCorderRunner : MonoBehaviour
    {
        static NatCorderRunner instance;
        internal readonly Queue<Action> Pending = new Queue<Action>();
        internal event Action OnFrame;

        internal static NatCorderRunner Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject("NatCorder");
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    instance = go.AddComponent<NatCorderRunner>();
                }
                return instance;
            }
        }

        void Update()
        {
            for (int n = Pending.Count; n > 0; n--) Pending.Dequeue()();
            OnFrame?.Invoke();
        }
    }
}

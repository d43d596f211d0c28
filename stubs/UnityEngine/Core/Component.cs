// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour (messages are sent by Engine, coroutines
// run by Coroutines).
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Components forward tag and component lookups to the GameObject in m_GO, and their flags
    /// track, for Engine's dispatch, whether Awake has run, whether OnEnable is currently in effect
    /// and whether Start is queued or done. Setting a Behaviour's enabled hands the change to
    /// Engine, and MonoBehaviour coroutines go to Coroutines.
    /// </summary>
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GO;
        [NonSerialized] internal bool m_Awoken, m_EnabledCalled, m_Started, m_StartQueued;

        public GameObject gameObject => m_GO;
        public Transform transform => m_GO?.m_Transform;
        public override string name { get => m_GO?.name ?? ""; set { if (m_GO != null) m_GO.name = value; } }
        public string tag { get => m_GO.tag; set => m_GO.tag = value; }
        public bool CompareTag(string tag) => m_GO.CompareTag(tag);
        internal virtual bool IsEnabled => true;

        public T GetComponent<T>() => m_GO.GetComponent<T>();
        public Component GetComponent(Type type) => m_GO.GetComponent(type);
        public bool TryGetComponent<T>(out T component) => m_GO.TryGetComponent(out component);
        public T[] GetComponents<T>() => m_GO.GetComponents<T>();
        public Component[] GetComponents(Type type) => m_GO.GetComponents(type);
        public T GetComponentInChildren<T>() => m_GO.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => m_GO.GetComponentInChildren<T>(includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive = false) => m_GO.GetComponentInChildren(type, includeInactive);
        public T[] GetComponentsInChildren<T>() => m_GO.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GO.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_GO.GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive) => m_GO.GetComponentInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        internal override bool IsEnabled => m_Enabled;
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Engine.EnabledChanged(this);
            }
        }
        public bool isActiveAndEnabled => m_EnabledCalled;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Messages.Find(GetType(), methodName, value == null ? 0 : 1);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError($"Coroutine '{methodName}' couldn't be started!");
                return null;
            }
            return Coroutines.Start(this, (IEnumerator)m.Invoke(this, value == null ? null : new[] { value }), methodName);
        }
        public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, c => c.routine == routine);
        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(this, c => c == routine);
        public void StopCoroutine(string methodName) => Coroutines.Stop(this, c => c.method == methodName);
        public void StopAllCoroutines() => Coroutines.Stop(this, c => true);
        public static void print(object message) => Debug.Log(message);
    }
}

// Stand-in for the engine's object registry and message dispatch (Awake/OnEnable/Start/Update/... found by
// reflection, any visibility), object destruction and scene bookkeeping. Driven by EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // A scene's runtime record; SceneManagement.Scene is a handle to one.
    internal sealed class SceneData
    {
        static int s_Handle;
        public readonly int handle = ++s_Handle;
        public string name;
        public int buildIndex = -1;
        public bool loaded, building;
        public bool IsLive => loaded && !building;
    }

    internal static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        internal static List<Component> startQueue = new List<Component>();
        internal static List<(Object obj, double due)> pendingDestroys = new List<(Object, double)>();
        internal static List<SceneData> loadedScenes = new List<SceneData>();
        internal static SceneData activeScene, dontDestroyScene, assetScene, buildingScene;
        internal static int hold; // > 0 while objects are assembled without messages (Instantiate, prefabs)

        static Engine() => Reset();

        // Where new GameObjects go: the scene being built, the asset store, else the active scene.
        internal static SceneData SpawnScene => buildingScene ?? activeScene;

        internal static void Reset()
        {
            foreach (var go in objects.ToArray()) if (!go.m_Destroyed && go.transform.parent is null) DestroyNow(go, false);
            objects.Clear(); components.Clear(); startQueue.Clear(); pendingDestroys.Clear(); loadedScenes.Clear();
            Coroutines.all.Clear();
            dontDestroyScene = new SceneData { name = "DontDestroyOnLoad", loaded = true };
            assetScene = new SceneData { name = "Assets" };
            activeScene = new SceneData { name = "Untitled", loaded = true };
            loadedScenes.Add(activeScene);
            buildingScene = null;
            hold = 0;
        }

        internal static void AwakeAndEnable(Component c)
        {
            if (c.m_Destroyed) return;
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                Messages.Send(c, "Awake");
            }
            if (c.IsEnabled && !c.m_EnabledCalled && !c.m_Destroyed && c.m_GO.activeInHierarchy) Enable(c);
        }

        static void Enable(Component c)
        {
            c.m_EnabledCalled = true;
            if (!c.m_Started && !c.m_StartQueued) { c.m_StartQueued = true; startQueue.Add(c); }
            Messages.Send(c, "OnEnable");
        }

        static void Disable(Component c)
        {
            c.m_EnabledCalled = false;
            Messages.Send(c, "OnDisable");
        }

        static IEnumerable<Component> Subtree(GameObject go) =>
            go.m_Components.ToArray().Concat(go.transform.m_Children.ToArray().SelectMany(t => Subtree(t.m_GO)));

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (!go.IsLive || hold > 0 || now == wasActive) return;
            foreach (var c in Subtree(go))
            {
                if (c.m_Destroyed || c.m_GO.activeInHierarchy != now) continue;
                if (now) AwakeAndEnable(c);
                else
                {
                    if (c.m_EnabledCalled) Disable(c);
                    if (c is MonoBehaviour mb) Coroutines.Stop(mb, _ => true);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.m_GO is null || !b.m_GO.IsLive || !b.m_Awoken || !b.m_GO.activeInHierarchy) return;
            if (b.m_Enabled && !b.m_EnabledCalled) Enable(b);
            else if (!b.m_Enabled && b.m_EnabledCalled) Disable(b);
        }

        // The components a scene build made (from index first on), also those it marked DontDestroyOnLoad.
        internal static Component[] BuiltBy(SceneData scene, int first) =>
            components.Skip(first).Where(c => !c.m_Destroyed && (c.m_GO.m_Scene == scene || c.m_GO.m_Scene == dontDestroyScene)).ToArray();

        // Awake+OnEnable for every component of a freshly built scene, in creation order.
        internal static void WakeScene(SceneData scene, int first)
        {
            foreach (var c in BuiltBy(scene, first))
                if (!c.m_Destroyed && c.m_GO.activeInHierarchy && !c.m_Awoken) AwakeAndEnable(c);
        }

        internal static void RunStarts()
        {
            for (int i = 0; i < startQueue.Count; i++)
            {
                var c = startQueue[i];
                c.m_StartQueued = false;
                if (c.m_Destroyed || c.m_Started || !c.m_EnabledCalled) continue;
                c.m_Started = true;
                var m = Messages.Get(c.GetType()).Start;
                if (m is null) continue;
                var r = Messages.Call(c, m, null);
                if (r is IEnumerator e && c is MonoBehaviour mb) Coroutines.Start(mb, e, null);
            }
            startQueue.Clear();
        }

        // Update/LateUpdate/FixedUpdate to every started, enabled component that has the method.
        internal static void Broadcast(Func<Messages.Set, MethodInfo> pick)
        {
            foreach (var c in components.ToArray())
            {
                if (c.m_Destroyed || !c.m_Started || !c.m_EnabledCalled) continue;
                var m = pick(Messages.Get(c.GetType()));
                if (m != null) Messages.Call(c, m, null);
            }
        }

        // OnApplicationPause/Focus go to every awake component of an active object.
        internal static void SendToAll(string message, bool value)
        {
            foreach (var c in components.ToArray())
                if (!c.m_Destroyed && c.m_Awoken && c.m_GO.IsLive && c.m_GO.activeInHierarchy)
                    Messages.Send(c, message, value);
        }

        internal static void RunDestroys()
        {
            var due = pendingDestroys.Where(p => p.due <= Time.s_Time + 1e-6).ToList();
            pendingDestroys.RemoveAll(p => p.due <= Time.s_Time + 1e-6);
            foreach (var p in due) DestroyNow(p.obj);
            objects.RemoveAll(o => o.m_Destroyed);
            components.RemoveAll(c => c.m_Destroyed);
        }

        internal static void DestroyNow(Object obj) => DestroyNow(obj, true);
        static void DestroyNow(Object obj, bool messages)
        {
            if (obj is null || obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                if (messages && go.IsLive && go.activeInHierarchy) ActiveChangedForDestroy(go);
                var all = Subtree(go).ToList();
                foreach (var c in all)
                {
                    if (c is MonoBehaviour mb) Coroutines.Stop(mb, _ => true);
                    if (messages && c.m_Awoken && !c.m_Destroyed) Messages.Send(c, "OnDestroy");
                }
                foreach (var c in all) { c.m_Destroyed = true; c.m_GO.m_Destroyed = true; }
                go.transform.m_Parent?.m_Children.Remove(go.transform);
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c)
            {
                if (messages && c.m_EnabledCalled) Disable(c);
                if (c is MonoBehaviour mb) Coroutines.Stop(mb, _ => true);
                if (messages && c.m_Awoken) Messages.Send(c, "OnDestroy");
                c.m_Destroyed = true;
                c.m_GO.m_Components.Remove(c);
            }
            else obj.m_Destroyed = true;
        }

        static void ActiveChangedForDestroy(GameObject go)
        {
            foreach (var c in Subtree(go))
                if (!c.m_Destroyed && c.m_EnabledCalled) Disable(c);
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            if (type == typeof(GameObject) || type == typeof(Object))
                foreach (var go in objects.ToArray())
                    if (!go.m_Destroyed && go.m_Scene.IsLive && (includeInactive || go.activeInHierarchy)) yield return go;
            if (type == typeof(GameObject)) yield break;
            foreach (var c in components.ToArray())
                if (!c.m_Destroyed && type.IsInstanceOfType(c) && c.m_GO.m_Scene.IsLive && (includeInactive || c.m_GO.activeInHierarchy))
                    yield return c;
        }

        internal static IEnumerable<GameObject> Roots(SceneData scene) =>
            objects.Where(g => !g.m_Destroyed && g.m_Scene == scene && g.transform.m_Parent is null);
    }

    // The message methods of each component type, found by reflection.
    internal static class Messages
    {
        internal sealed class Set { public MethodInfo Start, Update, FixedUpdate, LateUpdate; }
        static readonly Dictionary<Type, Set> s_Sets = new Dictionary<Type, Set>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static Set Get(Type t)
        {
            if (!s_Sets.TryGetValue(t, out var s))
                s_Sets[t] = s = new Set { Start = Find(t, "Start", 0), Update = Find(t, "Update", 0), FixedUpdate = Find(t, "FixedUpdate", 0), LateUpdate = Find(t, "LateUpdate", 0) };
            return s;
        }

        // The most derived instance method of that name taking argCount parameters (-1: any).
        internal static MethodInfo Find(Type type, string name, int argCount)
        {
            if (s_Methods.TryGetValue((type, name, argCount), out var m)) return m;
            for (var t = type; t != null && m is null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && (argCount < 0 || x.GetParameters().Length == argCount) && !x.IsGenericMethodDefinition);
            return s_Methods[(type, name, argCount)] = m;
        }

        internal static void Send(Component c, string name) { var m = Find(c.GetType(), name, 0); if (m != null) Call(c, m, null); }
        internal static void Send(Component c, string name, bool arg) { var m = Find(c.GetType(), name, 1); if (m != null) Call(c, m, new object[] { arg }); }

        internal static object Call(Component c, MethodInfo m, object[] args)
        {
            try { return m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }
    }
}

// The host's handle on the engine stand-in (no Unity counterpart): scene registry, prefab assets, the frame
// loop and application messages. The start program and the tests drive the engine through it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        sealed class SceneOp { public SceneData data; public LoadSceneMode mode; public bool unload; public AsyncOperation op; }

        static readonly List<(string name, Action build)> s_Scenes = new List<(string, Action)>();
        static readonly List<SceneOp> s_Ops = new List<SceneOp>();
        static int s_Authoring;

        public static bool QuitRequested { get; set; }
        // True while a scene is built or a prefab set up: the scene table stands for the scene files then.
        public static bool Authoring => s_Authoring > 0;
        public static IEnumerable<Scene> LoadedScenes => Engine.loadedScenes.Select(s => new Scene(s)).ToArray();

        public static void Reset()
        {
            Engine.Reset();
            Time.Reset();
            Random.Reset();
            Application.Reset();
            PlayerPrefs.Reload();
            s_Ops.Clear();
            s_Authoring = 0;
            QuitRequested = false;
        }

        public static void RegisterScene(string name, Action build)
        {
            s_Scenes.RemoveAll(s => s.name == name);
            s_Scenes.Add((name, build));
        }

        public static void RunInitializeOnLoadMethods(Assembly assembly)
        {
            const BindingFlags F = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            // Every method carrying RuntimeInitializeOnLoadMethodAttribute runs here in one pass,
            // in the order reflection lists them, and no load type is looked at. Unity instead
            // runs each method at its own point of startup, chosen by its
            // RuntimeInitializeLoadType.
            foreach (var m in assembly.GetTypes().SelectMany(t => t.GetMethods(F)).Where(m => m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute))))
                try { m.Invoke(null, null); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        // A prefab asset: a GameObject in no scene (no messages, not found, survives scene loads). After setup,
        // null serialized fields in its hierarchy get fresh child objects, so Instantiate copies them.
        public static T Prefab<T>(string name, Action<T> setup = null) where T : Component
        {
            T result = null;
            PrefabObject(name, go => { result = go.AddComponent<T>(); setup?.Invoke(result); });
            return result;
        }

        public static GameObject PrefabObject(string name, Action<GameObject> setup = null)
        {
            var prev = Engine.buildingScene;
            Engine.buildingScene = Engine.assetScene;
            s_Authoring++;
            try
            {
                var go = new GameObject(name);
                setup?.Invoke(go);
                FieldFiller.FillPrefab(go);
                return go;
            }
            finally { s_Authoring--; Engine.buildingScene = prev; }
        }

        // Serialized fields the scene or prefab file leaves None, so the scene-file fill gives them nothing.
        public static void LeaveEmpty(Component component, params string[] fields) => FieldFiller.LeaveEmpty(component, fields);

        internal static AsyncOperation QueueLoad(string name, LoadSceneMode mode)
        {
            int index = s_Scenes.FindIndex(s => s.name == name);
            if (index < 0)
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var op = new SceneOp { data = new SceneData { name = name, buildIndex = index }, mode = mode, op = new AsyncOperation() };
            s_Ops.Add(op);
            return op.op;
        }

        internal static AsyncOperation QueueUnload(string name)
        {
            var data = Engine.loadedScenes.LastOrDefault(s => s.name == name);
            if (data is null) { Debug.LogError($"Scene to unload is invalid: {name}"); return null; }
            var op = new SceneOp { data = data, unload = true, op = new AsyncOperation() };
            s_Ops.Add(op);
            return op.op;
        }

        internal static SceneData Loading(string name) => s_Ops.LastOrDefault(o => !o.unload && o.data.name == name)?.data;

        static void RunSceneOps()
        {
            int n = s_Ops.Count;
            while (n-- > 0 && s_Ops.Count > 0 && s_Ops[0].op.allowSceneActivation)
            {
                var o = s_Ops[0];
                s_Ops.RemoveAt(0);
                if (o.unload) Unload(o.data);
                else Load(o.data, o.mode);
                o.op.Complete();
            }
        }

        static void Unload(SceneData data)
        {
            if (!data.loaded) return;
            foreach (var go in Engine.Roots(data).ToArray()) Engine.DestroyNow(go);
            data.loaded = false;
            Engine.loadedScenes.Remove(data);
            if (Engine.activeScene == data) Engine.activeScene = Engine.loadedScenes.FirstOrDefault() ?? Engine.dontDestroyScene;
        }

        static void Load(SceneData data, LoadSceneMode mode)
        {
            data.loaded = data.building = true;
            var old = Engine.loadedScenes.ToArray();
            Engine.loadedScenes.Add(data);
            if (mode == LoadSceneMode.Single)
            {
                Engine.activeScene = data;
                foreach (var s in old) Unload(s);
                Time.s_LevelLoad = Time.s_Time;
            }
            var prev = Engine.buildingScene;
            Engine.buildingScene = data;
            int first = Engine.components.Count;
            s_Authoring++;
            try { s_Scenes[data.buildIndex].build?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { s_Authoring--; }
            try { FieldFiller.FillScene(data, first); }
            finally { data.building = false; Engine.buildingScene = prev; }
            Engine.WakeScene(data, first);
        }

        // One frame: scene loads/unloads, Start, FixedUpdate, Update, coroutines, LateUpdate, end of frame
        // (WaitForEndOfFrame, destroys), then time advances.
        public static void Step()
        {
            RunSceneOps();
            Engine.RunStarts();
            while (Time.s_NextFixed <= Time.s_Time + 1e-6)
            {
                Time.s_FixedTime = Time.s_NextFixed;
                Time.s_InFixed = true;
                try { Engine.Broadcast(s => s.FixedUpdate); }
                finally { Time.s_InFixed = false; }
                Time.s_NextFixed += Time.fixedDeltaTime;
            }
            Engine.Broadcast(s => s.Update);
            Coroutines.RunFrame();
            Engine.Broadcast(s => s.LateUpdate);
            Coroutines.RunEndOfFrame();
            Engine.RunDestroys();
            Time.Advance();
        }

        public static void Step(int frames) { for (int i = 0; i < frames; i++) Step(); }

        public static bool StepUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Step();
            }
            return condition();
        }

        public static void SendApplicationPause(bool paused) => Engine.SendToAll("OnApplicationPause", paused);
        public static void SendApplicationFocus(bool focused) => Engine.SendToAll("OnApplicationFocus", focused);
    }
}

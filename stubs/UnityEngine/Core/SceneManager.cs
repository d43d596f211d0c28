// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode) and AsyncOperation. Loads and
// unloads are queued and carried out at the start of the next frame (EngineHost.Step).
using System;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_Done;
        internal bool m_Allow = true;
        public bool isDone => m_Done;
        /// <summary>
        /// Progress here jumps between fixed values: 0 while activation is allowed, 0.9 while it is
        /// held, and 1 when done. Unity instead reports the load's progress as it goes and reaches
        /// 0.9 only once loading itself has finished.
        /// </summary>
        public float progress => m_Done ? 1f : m_Allow ? 0f : 0.9f;
        public bool allowSceneActivation { get => m_Allow; set => m_Allow = value; }
        public event Action<AsyncOperation> completed
        {
            add { if (m_Done) value(this); else m_Completed += value; }
            remove => m_Completed -= value;
        }
        Action<AsyncOperation> m_Completed;

        internal void Complete()
        {
            m_Done = true;
            var c = m_Completed;
            m_Completed = null;
            c?.Invoke(this);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene : IEquatable<Scene>
    {
        internal readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }
        public string name => data?.name;
        public int buildIndex => data?.buildIndex ?? -1;
        public bool isLoaded => data != null && data.loaded;
        public int handle => data?.handle ?? 0;
        public bool IsValid() => data != null;
        /// <summary>
        /// An invalid scene gives an empty array here, whereas Unity throws ArgumentException for a
        /// scene that is not loaded.
        /// </summary>
        public GameObject[] GetRootGameObjects() => data == null ? new GameObject[0] : Engine.Roots(data).ToArray();
        public static bool operator ==(Scene a, Scene b) => a.data == b.data;
        public static bool operator !=(Scene a, Scene b) => a.data != b.data;
        public bool Equals(Scene o) => data == o.data;
        public override bool Equals(object o) => o is Scene s && Equals(s);
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        public static int sceneCount => Engine.loadedScenes.Count;
        public static Scene GetSceneAt(int index) => new Scene(Engine.loadedScenes[index]);
        public static Scene GetActiveScene() => new Scene(Engine.activeScene);
        public static bool SetActiveScene(Scene scene)
        {
            if (scene.data is null || !scene.data.loaded || !Engine.loadedScenes.Contains(scene.data)) return false;
            Engine.activeScene = scene.data;
            return true;
        }
        public static Scene GetSceneByName(string name) =>
            new Scene(Engine.loadedScenes.LastOrDefault(s => s.name == name) ?? EngineHost.Loading(name));

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => EngineHost.QueueLoad(sceneName, mode);
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => EngineHost.QueueLoad(sceneName, mode);
        public static AsyncOperation UnloadSceneAsync(string sceneName) => EngineHost.QueueUnload(sceneName);
        public static AsyncOperation UnloadSceneAsync(Scene scene) => EngineHost.QueueUnload(scene.name);
    }
}

// Stand-in for Unity's UnityEngine.SceneManagement: scenes are builders registered by UnityHost.AddScene.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public bool IsValid() => name != null;
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<KeyValuePair<string, AsyncOperation>> pendingAsync = new List<KeyValuePair<string, AsyncOperation>>();
        static string active, pending;
        static LoadSceneMode pendingMode;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { name = active };

        // Loaded now outside a frame; from inside a frame at its end (as Unity loads on the next frame).
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(int index) { LoadScene(NameOf(index)); }
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (Engine.inFrame) { pending = sceneName; pendingMode = mode; }
            else Load(sceneName, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int index) => LoadSceneAsync(NameOf(index));
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            pendingAsync.Add(new KeyValuePair<string, AsyncOperation>(sceneName, op));
            return op;
        }

        static string NameOf(int index) => index >= 0 && index < scenes.Count ? scenes.Keys.ElementAt(index) : "#" + index;

        internal static void BeginFrame()
        {
            foreach (var p in pendingAsync.ToArray())
            {
                if (!p.Value.allowSceneActivation) { p.Value.progress = 0.9f; continue; }
                pendingAsync.Remove(p);
                Load(p.Key, LoadSceneMode.Single);
                p.Value.Finish();
            }
        }

        internal static void EndFrame()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            Load(name, pendingMode);
        }

        static void Load(string sceneName, LoadSceneMode mode)
        {
            if (!scenes.TryGetValue(sceneName, out Action build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            if (mode == LoadSceneMode.Single)
                foreach (GameObject g in Engine.Roots()) if (!g.keep) Engine.DestroyNow(g);
            active = sceneName;
            Engine.suspend++;
            try { build(); }
            finally { Engine.suspend--; }
            foreach (GameObject g in Engine.Roots()) Engine.Refresh(g);
            sceneLoaded?.Invoke(GetActiveScene(), mode);
        }

        internal static void Reset()
        {
            scenes.Clear();
            pendingAsync.Clear();
            active = pending = null;
        }
    }
}

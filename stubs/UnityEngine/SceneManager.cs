// Stand-in for Unity's UnityEngine.SceneManagement: scenes are builders registered by UnityHost.AddScene.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pending;

        // Loaded now outside a frame; from inside a frame at its end (as Unity loads on the next frame).
        public static void LoadScene(string sceneName)
        {
            if (Engine.inFrame) pending = sceneName;
            else Load(sceneName);
        }

        internal static void EndFrame()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            Load(name);
        }

        static void Load(string sceneName)
        {
            if (!scenes.TryGetValue(sceneName, out Action build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject g in Engine.Roots()) if (!g.keep) Engine.DestroyNow(g);
            Engine.suspend++;
            try { build(); }
            finally { Engine.suspend--; }
            foreach (GameObject g in Engine.Roots()) Engine.Refresh(g);
        }

        internal static void Reset()
        {
            scenes.Clear();
            pending = null;
        }
    }
}

// Stand-in for the Unity player itself: the host API (frames, scenes, scene helper, input), Time, Input, KeyCode, Screen, Application, Debug.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class UnityHost
    {
        /// <summary>
        /// Every frame advances unscaled time by exactly this fixed step, whereas Unity's frame
        /// time follows real elapsed time.
        /// </summary>
        public const float FrameStep = 0.1f;
        static bool quitDone;
        public static event Action OnFrame;

        internal static void RaiseFrame()
        {
            try { OnFrame?.Invoke(); }
            catch (Exception ex) { Debug.LogException(ex); }
        }

        public static void AddScene(string name, Action build) { SceneManagement.SceneManager.scenes[name] = build; }
        public static void Frame() { Engine.Frame(); }

        // Frames until that much game time passed (frame time while the game is paused by timeScale 0).
        public static void Run(float seconds)
        {
            double end = Time.timeAsDouble + seconds, uend = Time.unscaledTimeAsDouble + seconds;
            while (Time.timeScale > 0 ? Time.timeAsDouble < end - 1e-6 : Time.unscaledTimeAsDouble < uend - 1e-6) Engine.Frame();
        }

        // The scene helper: fills unset public and [SerializeField] fields as a saved scene would.
        public static T Fill<T>(T component) where T : Component
        {
            for (Type t = component.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Engine.Serialized(f)) continue;
                    object cur = f.GetValue(component);
                    if (cur != null && !(cur is Object o && o == null)) continue;
                    object v = Placeholder(component, f.Name, f.FieldType);
                    if (v != null) f.SetValue(component, v);
                }
            return component;
        }

        static object Placeholder(Component owner, string name, Type ft)
        {
            if (ft == typeof(GameObject)) return Child(owner, name);
            if (typeof(Component).IsAssignableFrom(ft))
            {
                if (ft == typeof(Component) || ft == typeof(Behaviour) || ft == typeof(MonoBehaviour)) return null;
                if (ft.Assembly != typeof(Object).Assembly && typeof(MonoBehaviour).IsAssignableFrom(ft))
                {
                    Object found = Engine.FindObjects(ft, true).FirstOrDefault();
                    if (found != null) return found;
                }
                return ft.IsAbstract ? null : Child(owner, name).AddComponent(ft);
            }
            if ((typeof(Object).IsAssignableFrom(ft) || ft.Name == "SkeletonDataAsset") && !ft.IsAbstract)
            {
                object o = Engine.NewObject(ft);
                if (o is Object uo) uo.name = name;
                return o;
            }
            return null;
        }

        static GameObject Child(Component owner, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(owner.transform, false);
            return go;
        }

        public static GameObject Find(string path) => Engine.Tree(null, true).FirstOrDefault(g => Engine.PathMatches(g, path));

        // A press on the n-th button (from 1) at that path that is active in the hierarchy; false when there is none.
        public static bool Press(string path, int n = 1)
        {
            UI.Button button = Engine.Tree(null, false).Where(g => Engine.PathMatches(g, path))
                .Select(g => g.GetComponent<UI.Button>()).Where(b => b != null && b.enabled).Skip(n - 1).FirstOrDefault();
            if (button == null) return false;
            Engine.Press(button.target, button.method, button.argument);
            return true;
        }

        // The application is paused or resumed: OnApplicationPause on every behaviour.
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in Engine.behaviours.ToArray()) if (mb.awoken && !mb.destroyed) Engine.Call(mb, "OnApplicationPause", paused);
        }

        public static List<string> ScreenTexts()
        {
            var lines = new List<string>();
            foreach (GameObject g in Engine.Tree(null, false))
                foreach (UI.Text t in g.comps.OfType<UI.Text>())
                    if (t.enabled) lines.Add(PathOf(g) + ": " + t.text);
            return lines;
        }

        public static string PathOf(GameObject g) => g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name;

        public static void PressKey(KeyCode key) { Input.pending.Add(key); }
        public static void PressMouse() { Input.mousePending = true; }

        // OnApplicationQuit on every behaviour, once.
        public static void Quit()
        {
            if (quitDone) return;
            quitDone = true;
            foreach (MonoBehaviour mb in Engine.behaviours.ToArray()) if (mb.awoken && !mb.destroyed) Engine.Call(mb, "OnApplicationQuit");
        }
        public static bool HasQuit => quitDone;

        public static void Reset()
        {
            Engine.Reset();
            SceneManagement.SceneManager.Reset();
            Time.Reset();
            Input.EndFrame();
            Input.pending.Clear();
            Input.mousePending = false;
            quitDone = false;
        }
    }

    public static class Time
    {
        static double t, ut;
        public static float time => (float)t;
        public static double timeAsDouble => t;
        public static float deltaTime { get; private set; } = UnityHost.FrameStep;
        public static double unscaledTimeAsDouble => ut;
        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// In this stub this clock moves only by the fixed frame steps, never by wall-clock time.
        /// Unity reports real time since startup.
        /// </summary>
        public static double realtimeSinceStartupAsDouble => ut;
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            deltaTime = UnityHost.FrameStep * timeScale;
            t += deltaTime;
            ut += UnityHost.FrameStep;
        }

        internal static void Reset()
        {
            t = ut = 0;
            frameCount = 0;
            timeScale = 1f;
            deltaTime = UnityHost.FrameStep;
        }
    }

    // A press from the host lasts one frame: down, held and up in that frame.
    public static class Input
    {
        internal static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> now = new HashSet<KeyCode>();
        internal static bool mousePending;
        static bool mouseNow;
        /// <summary>
        /// The mouse stays at the screen centre in this stub, since nothing here changes it, unlike
        /// Unity, which tracks the pointer.
        /// </summary>
        public static Vector3 mousePosition { get; internal set; } = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);

        internal static void BeginFrame()
        {
            now.UnionWith(pending);
            pending.Clear();
            mouseNow = mousePending;
            mousePending = false;
            if (mouseNow) now.Add(KeyCode.Mouse0);
        }
        internal static void EndFrame() { now.Clear(); mouseNow = false; }

        public static bool GetKeyDown(KeyCode key) => now.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseNow;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6, Menu = 319
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed here, where Unity reports the real display size.
        /// </summary>
        public static int width { get; } = 1080;
        public static int height { get; } = 1920;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>
        /// Tests can set this here, while Unity only reads the device's actual network state.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// The URL is only logged here, whereas Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public static class Debug
    {
        static string Str(object m) => m == null ? "Null" : m.ToString();
        public static void Log(object message) { Console.Out.WriteLine(Str(message)); }
        public static void LogError(object message) { Console.Out.WriteLine("Error: " + Str(message)); }
        public static void LogException(Exception e) { Console.Out.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message); Console.Error.WriteLine(e); }
    }
}

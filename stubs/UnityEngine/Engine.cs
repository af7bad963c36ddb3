// Stand-in for Unity's native engine core: object registry, activation callbacks, player loop, coroutines, Invoke, Destroy, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Engine
    {
        internal class Invocation { public MonoBehaviour owner; public string method; public double at; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
        internal static int suspend;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // ---- messages ----
        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(All).FirstOrDefault(m => m.Name == name && (args < 0 || m.GetParameters().Length == args));
            return methods[(type, name, args)] = found;
        }

        internal static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
            if (m != null) Invoke(mb, m, args);
        }

        static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                object r = m.Invoke(mb, args.Length == 0 ? null : args);
                // Any message, Invoke target or button method that returns an IEnumerator is run
                // as a coroutine here, Awake and Update included; Unity does this only for Start
                // and some event messages.
                if (r is IEnumerator e && !mb.destroyed) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
        }

        internal static bool Send(GameObject go, string name, object value)
        {
            bool any = false;
            foreach (MonoBehaviour mb in go.comps.OfType<MonoBehaviour>().ToArray())
            {
                MethodInfo m = FindMethod(mb.GetType(), name, value != null ? 1 : 0) ?? FindMethod(mb.GetType(), name, value != null ? 0 : 1);
                if (m == null || mb.destroyed) continue;
                any = true;
                ParameterInfo[] ps = m.GetParameters();
                Invoke(mb, m, ps.Length == 0 ? new object[0] : new[] { ConvertArg(value, ps[0].ParameterType) });
            }
            return any;
        }

        // A button's press: the target's public method, with the argument as its parameter's type.
        internal static void Press(Object target, string name, string argument)
        {
            MethodInfo m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public)
                .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == (argument == null ? 0 : 1));
            if (m == null) { Debug.LogError("Button: no public method " + name + " on " + target.name); return; }
            object[] args = argument == null ? new object[0] : new[] { ConvertArg(argument, m.GetParameters()[0].ParameterType) };
            if (target is MonoBehaviour mb) Invoke(mb, m, args);
            else m.Invoke(target, args);
        }

        static object ConvertArg(object v, Type t)
        {
            if (v == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t.IsInstanceOfType(v)) return v;
            if (t.IsEnum) return v is string s ? Enum.Parse(t, s, true) : Enum.ToObject(t, v);
            return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
        }

        // ---- activation ----
        internal static void Refresh(GameObject go)
        {
            if (suspend > 0 || go.destroyed) return;
            foreach (Component c in go.comps.ToArray()) if (c is MonoBehaviour mb) Apply(mb);
            foreach (Transform t in go.transform.children.ToArray()) Refresh(t.gameObject);
        }

        internal static void Apply(MonoBehaviour mb)
        {
            if (suspend > 0 || mb.destroyed || mb.gameObject == null) return;
            bool active = mb.gameObject.activeInHierarchy;
            if (active && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
                if (mb.destroyed) return;
                if (Time.frameCount == 0) Call(mb, "OnApplicationPause", false); // as Unity on first entering play
                active = mb.gameObject.activeInHierarchy;
            }
            bool want = active && mb.enabled;
            if (want && !mb.onEnabled) { mb.onEnabled = true; Call(mb, "OnEnable"); }
            else if (!want && mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
            if (!mb.gameObject.activeInHierarchy) StopCoroutines(c => c.owner == mb);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(Transform)) return go.transform;
            if (type == typeof(RectTransform)) { MakeRect(go); return go.transform; }
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type)) { Debug.LogError("AddComponent: cannot add " + type.Name); return null; }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (rc.m_Type0 != null && go.GetComponent(rc.m_Type0) == null) AddComponent(go, rc.m_Type0);
            var comp = (Component)Activator.CreateInstance(type, true);
            comp.gameObject = go;
            go.comps.Add(comp);
            if (comp is MonoBehaviour mb) { behaviours.Add(mb); Apply(mb); }
            return comp;
        }

        internal static void MakeRect(GameObject go)
        {
            Transform old = go.transform;
            if (old is RectTransform) return;
            var r = new RectTransform { gameObject = go };
            r.CopyFrom(old);
            r.parentT = old.parentT;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = r;
            r.children.AddRange(old.children);
            foreach (Transform c in r.children) c.parentT = r;
            go.comps[go.comps.IndexOf(old)] = r;
            go.transform = r;
            old.destroyed = true;
        }

        // ---- lookup ----
        internal static List<GameObject> Roots() => objects.Where(o => o.transform.parentT == null && !o.destroyed).ToList();

        internal static List<GameObject> Tree(GameObject start, bool includeInactive)
        {
            var list = new List<GameObject>();
            foreach (GameObject g in start == null ? Roots() : new List<GameObject> { start }) Walk(g, includeInactive, list);
            return list;
        }

        static void Walk(GameObject g, bool inactive, List<GameObject> list)
        {
            if (g.destroyed || (!inactive && !g.activeInHierarchy)) return;
            list.Add(g);
            foreach (Transform t in g.transform.children.ToArray()) Walk(t.gameObject, inactive, list);
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (GameObject g in Tree(null, includeInactive))
            {
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (Component c in g.comps) if (type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static bool PathMatches(GameObject g, string path)
        {
            bool rooted = path.StartsWith("/");
            string[] parts = path.Trim('/').Split('/');
            Transform t = g.transform;
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parentT)
                if (t == null || t.name != parts[i]) return false;
            return !rooted || t == null;
        }

        // ---- destroy ----
        internal static void DestroyLater(Object obj, float t) { pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.timeAsDouble + t)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                DestroyTree(go);
                go.transform.parentT?.children.Remove(go.transform);
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (obj is Component c) { Kill(c); c.gameObject?.comps.Remove(c); }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.comps.ToArray()) Kill(c);
            foreach (Transform t in go.transform.children.ToArray()) DestroyTree(t.gameObject);
            go.destroyed = true;
            objects.Remove(go);
        }

        static void Kill(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
                if (mb.awoken) Call(mb, "OnDestroy");
                StopCoroutines(co => co.owner == mb);
                invokes.RemoveAll(i => i.owner == mb);
                behaviours.Remove(mb);
            }
            c.destroyed = true;
        }

        // ---- instantiate ----
        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // An Object that is neither a GameObject nor a component, such as a
                // ScriptableObject, gets a shallow copy here, so its arrays, lists and class
                // fields stay shared with the original; Unity copies its serialized fields as it
                // does for components.
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject go;
            suspend++;
            try
            {
                go = CloneTree(src, map);
                foreach (var pair in map.ToList()) if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
                go.name = src.name + "(Clone)";
                Transform t = go.transform;
                if (parent != null) t.SetParent(parent, false);
                if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
                else if (parent == null || worldStays) { t.position = src.transform.position; t.rotation = src.transform.rotation; }
            }
            finally { suspend--; }
            Refresh(go);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.active = src.active;
            map[src] = go;
            if (src.transform is RectTransform) MakeRect(go);
            go.transform.CopyFrom(src.transform);
            map[src.transform] = go.transform;
            foreach (Component c in src.comps)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = go;
                go.comps.Add(n);
                if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
                if (n is MonoBehaviour mb) behaviours.Add(mb);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cg = CloneTree(child.gameObject, map);
                cg.transform.parentT = go.transform;
                go.transform.children.Add(cg.transform);
            }
            return go;
        }

        static bool IsStub(Type t) => t.Assembly == typeof(Object).Assembly;

        internal static bool Serialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        // Unity copies the serialized fields (stand-in components: all their fields); the rest keep their initial values.
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(All))
                    if (IsStub(t) ? !f.IsInitOnly && !f.IsStatic : Serialized(f))
                        if (CopyValue(f.GetValue(src), map, out object v)) f.SetValue(dst, v);
        }

        static bool CopyValue(object v, Dictionary<Object, Object> map, out object copy)
        {
            copy = v;
            // A null value stays null in the clone here; Unity's serializer has no null for a
            // serialized array, list or [Serializable] class field, so Unity's clone gets an empty
            // array or list or a new instance.
            if (v == null) return true;
            if (v is Object o) { copy = map.TryGetValue(o, out Object m) ? m : o; return true; }
            Type t = v.GetType();
            if (t.IsValueType || v is string) return true;
            if (v is Array a)
            {
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) if (CopyValue(a.GetValue(i), map, out object e)) na.SetValue(e, i);
                copy = na;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) nl.Add(CopyValue(e, map, out object ne) ? ne : null);
                copy = nl;
                return true;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t))
            {
                copy = NewObject(t);
                CopyFields(v, copy, map);
                return true;
            }
            return false;
        }

        internal static object NewObject(Type t) =>
            t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

        // ---- coroutines ----
        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (Coroutine c in coroutines.Where(c => which(c)).ToList()) c.Stop();
        }

        internal static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); co.Stop(); return; }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.Stop(); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator e) { co.stack.Push(e); continue; }
                co.wait = y;
                co.waitFrame = Time.frameCount;
                if (y is WaitForSeconds w) co.waitUntil = Time.timeAsDouble + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            if (co.done || co.owner.destroyed) return false;
            if (Time.frameCount <= co.waitFrame) return false;
            if (co.wait is WaitForSeconds) return Time.timeAsDouble >= co.waitUntil - 1e-6;
            if (co.wait is Coroutine c) return c.done;
            if (co.wait is AsyncOperation op) return op.isDone;
            // Any other yielded value resumes at the next frame's coroutine step after Update;
            // Unity resumes WaitForEndOfFrame at the end of the same frame and WaitForFixedUpdate
            // after FixedUpdate.
            return true;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray()) if (Ready(co)) Step(co);
        }

        // ---- player loop ----
        internal static bool inFrame;

        // One whose destruction is due (as one destroyed in its Awake) gets no Start, so no Update.
        static bool Dying(MonoBehaviour mb) => pendingDestroy.Exists(p => p.Value <= Time.timeAsDouble + 1e-6 && (p.Key == mb || p.Key == mb.gameObject));

        internal static void Frame()
        {
            inFrame = true;
            Time.Advance();
            Input.BeginFrame();
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.onEnabled && !mb.started && !mb.destroyed && !Dying(mb)) { mb.started = true; Call(mb, "Start"); }
            // Frame sends no FixedUpdate; Unity calls FixedUpdate on its fixed timestep, zero or
            // more times per frame, before Update.
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.onEnabled && mb.started && !mb.destroyed) Call(mb, "Update");
            foreach (Invocation inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv) || inv.at > Time.timeAsDouble + 1e-6) continue;
                invokes.Remove(inv);
                MethodInfo m = FindMethod(inv.owner.GetType(), inv.method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                else Invoke(inv.owner, m, new object[0]);
            }
            RunCoroutines();
            UnityHost.RaiseFrame();
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.onEnabled && mb.started && !mb.destroyed) Call(mb, "LateUpdate");
            foreach (var p in pendingDestroy.ToArray())
                if (p.Value <= Time.timeAsDouble + 1e-6) { pendingDestroy.Remove(p); DestroyNow(p.Key); }
            SceneManagement.SceneManager.EndFrame();
            Input.EndFrame();
            inFrame = false;
        }

        internal static void Reset()
        {
            foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.comps) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear();
            suspend = 0;
            inFrame = false;
        }
    }
}

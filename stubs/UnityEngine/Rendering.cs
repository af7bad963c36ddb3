// Stand-in for Unity's rendering and animation types (Camera, Material, Texture, Sprite, Renderer, Animator), attributes and AndroidJava* (a device with plain answers).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // Plain perspective math; the camera looks along its +z.
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect { get { return (float)pixelWidth / pixelHeight; } }

        public static Camera main
        {
            get
            {
                var cams = Engine.objects.SelectMany(g => g.comps.OfType<Camera>()).Where(c => c.enabled && !c.destroyed && c.gameObject.activeInHierarchy).ToList();
                // With no enabled camera tagged MainCamera this falls back to any active enabled
                // camera, whereas Unity returns null.
                return cams.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? cams.FirstOrDefault();
            }
        }

        float HalfH(float z) => z * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = HalfH(c.z), w = h * aspect;
            return new Vector3(w == 0 ? 0.5f : c.x / w / 2 + 0.5f, h == 0 ? 0.5f : c.y / h / 2 + 0.5f, c.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z));
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = HalfH(v.z), w = h * aspect;
            Vector3 c = new Vector3((v.x - 0.5f) * 2 * w, (v.y - 0.5f) * 2 * h, v.z);
            return transform.position + transform.rotation * c;
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material() { }
        T Get<T>(string key, T def) => props.TryGetValue(key, out object v) && v is T t ? t : def;
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public void SetTextureOffset(string name, Vector2 v) { props[name + "_ST_offset"] = v; }
        public Vector2 GetTextureOffset(string name) => Get(name + "_ST_offset", Vector2.zero);
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect rect { get; internal set; } = new Rect(0, 0, 100, 100);
        public Vector2 pivot { get; internal set; } = new Vector2(50, 50);
        public float pixelsPerUnit { get; internal set; } = 100f;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
    }

    public class Renderer : Component
    {
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
    }

    public class MeshRenderer : Renderer { }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => state == name || (state != null && state.EndsWith("." + name));
    }

    // Records the state played; no clips run.
    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;
        public string stateName { get; private set; }
        public void Play(string name) { Play(name, -1, 0f); }
        public void Play(string name, int layer, float normalizedTime) { stateName = name; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = stateName };
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public abstract class PropertyAttribute : Attribute { }
    public sealed class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    // Java calls answer the default: false, 0, "" or a new object.
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }
        public void Dispose() { }
        static T Answer<T>() => typeof(T) == typeof(string) ? (T)(object)"" : typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)) ? (T)(object)new AndroidJavaObject("java.lang.Object") : default(T);
        public T CallStatic<T>(string methodName, params object[] args) => Answer<T>();
        public T GetStatic<T>(string fieldName) => Answer<T>();
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

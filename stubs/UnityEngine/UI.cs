// Stand-in for Unity UI (UnityEngine.UI Graphic, Text, Image, Button; EventSystems.UIBehaviour) and UnityEngine.U2D.SpriteAtlas.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : EventSystems.UIBehaviour
    {
        Material mat;
        public Color color { get; set; } = Color.white;
        public virtual Material material { get { return mat ?? (mat = new Material { name = "Default UI Material" }); } set { mat = value; } }
        public RectTransform rectTransform => transform as RectTransform;
        public void SetNativeSize() { NativeSize(); }
        protected virtual void NativeSize() { }
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        string value = "";
        public Text() { color = new Color(50 / 255f, 50 / 255f, 50 / 255f); }
        public virtual string text { get { return value; } set { this.value = value ?? ""; } }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        float fill = 1f;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
        public float pixelsPerUnit => sprite != null ? sprite.pixelsPerUnit / 100f : 1f;
        protected override void NativeSize()
        {
            if (sprite != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height) / pixelsPerUnit;
        }
    }

    // A button with its OnClick as the scene saves it: the target, its public method and the argument.
    public class Button : EventSystems.UIBehaviour
    {
        public Object target;
        public string method;
        public string argument;
    }
}

namespace UnityEngine.U2D
{
    // GetSprite gives a blank sprite named after the request (the same one for the same name).
    public class SpriteAtlas : Object
    {
        readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
        public Sprite GetSprite(string name)
        {
            if (!sprites.TryGetValue(name, out Sprite s)) sprites[name] = s = new Sprite { name = name };
            return s;
        }
    }
}

// Stand-in for Unity UI (UnityEngine.UI Graphic, Text, Image, RawImage; EventSystems.UIBehaviour) and UnityEngine.U2D.SpriteAtlas.
using System;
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
        public bool raycastTarget { get; set; } = true;
        public virtual Material material { get { return mat ?? (mat = new Material { name = "Default UI Material" }); } set { mat = value; } }
        public RectTransform rectTransform => transform as RectTransform;
        public void SetAllDirty() { }
        public void SetNativeSize() { NativeSize(); }
        protected virtual void NativeSize() { }
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { color = new Color(color.r, color.g, color.b, alpha); }
    }

    public class MaskableGraphic : Graphic
    {
        public bool maskable { get; set; } = true;
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class Text : MaskableGraphic
    {
        string value = "";
        public Text() { color = new Color(50 / 255f, 50 / 255f, 50 / 255f); }
        public virtual string text { get { return value; } set { this.value = value ?? ""; } }
        public int fontSize { get; set; } = 14;
        public TextAnchor alignment { get; set; }
        public bool supportRichText { get; set; } = true;
        public bool resizeTextForBestFit { get; set; }
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get { return sprite; } set { sprite = value; } }
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; }
        float fill = 1f;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
        public bool preserveAspect { get; set; }
        public float pixelsPerUnit => sprite != null ? sprite.pixelsPerUnit / 100f : 1f;
        protected override void NativeSize()
        {
            if (sprite != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height) / pixelsPerUnit;
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }
}

namespace UnityEngine.U2D
{
    // GetSprite gives a blank sprite named after the request (the same one for the same name).
    public class SpriteAtlas : Object
    {
        readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
        public int spriteCount => sprites.Count;
        public Sprite GetSprite(string name)
        {
            if (!sprites.TryGetValue(name, out Sprite s)) sprites[name] = s = new Sprite { name = name };
            return s;
        }
        public bool CanBindTo(Sprite sprite) => sprite != null && sprites.ContainsValue(sprite);
    }
}

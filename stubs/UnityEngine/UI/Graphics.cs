// Stand-in for the engine's UI module (UnityEngine.UI): Graphic, Text and Image as components that keep what is set on them.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic
    {
        public virtual string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        float _fillAmount = 1f;
        public Sprite sprite { get; set; }
        public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp01(value); } }
        public bool preserveAspect { get; }

        /// <summary>Sizes the rect to the sprite's pixels (blank placeholders have none, so they leave it).</summary>
        public void SetNativeSize()
        {
            if (sprite != null && rectTransform != null && sprite.rect.width > 0f) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }
}

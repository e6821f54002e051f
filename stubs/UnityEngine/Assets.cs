// Stand-in for the engine (UnityEngine): asset holders (TextAsset, Sprite, Texture, Texture2D, Material, Mesh, AudioClip) as plain objects; there is no art.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
        public override string ToString() { return text; }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { rect = rect, name = texture != null ? texture.name : "" };
        }
    }

    public class Material : Object { }

    public class Mesh : Object
    {
        /// <summary>A blank mesh has none.</summary>
        public int blendShapeCount { get; }
    }

    public class AudioClip : Object { }
}

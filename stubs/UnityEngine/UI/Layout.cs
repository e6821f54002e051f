// Stand-in for the engine's UI module (UnityEngine.UI): layout components as holders of their settings (no layout pass).
namespace UnityEngine.UI
{
    public abstract class LayoutGroup : MonoBehaviour { }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class ContentSizeFitter : MonoBehaviour { }
    public class ToggleGroup : MonoBehaviour { }
}

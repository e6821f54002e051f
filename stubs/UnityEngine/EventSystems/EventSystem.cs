// Stand-in for the engine's event system (UnityEngine.EventSystems): nothing is under the pointer unless the host says so
// (HostPointerOverUI); raycasts find nothing.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
    }

    public struct RaycastResult { }

    public class EventSystem : MonoBehaviour
    {
        static EventSystem _current;
        public static bool HostPointerOverUI;

        /// <summary>The first active one in the scene (kept while it lives).</summary>
        public static EventSystem current { get { if (_current == null) _current = FindObjectOfType<EventSystem>(); return _current; } }

        public int pixelDragThreshold { get; set; } = 10;
        public bool IsPointerOverGameObject() { return HostPointerOverUI; }
        public bool IsPointerOverGameObject(int pointerId) { return HostPointerOverUI; }
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { }
    }
}

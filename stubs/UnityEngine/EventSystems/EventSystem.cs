// Stand-in for the engine's event system (UnityEngine.EventSystems): nothing is under the pointer unless the host says so
// (HostPointerOverUI, HostRaycastResults).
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

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem : MonoBehaviour
    {
        static EventSystem _current;
        public static bool HostPointerOverUI;
        public static readonly List<RaycastResult> HostRaycastResults = new List<RaycastResult>();

        /// <summary>The one set, else the first active one in the scene.</summary>
        public static EventSystem current
        {
            get { if (_current == null) _current = FindObjectOfType<EventSystem>(); return _current; }
            set { _current = value; }
        }

        public int pixelDragThreshold { get; set; } = 10;
        public bool IsPointerOverGameObject() { return HostPointerOverUI; }
        public bool IsPointerOverGameObject(int pointerId) { return HostPointerOverUI; }
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { raycastResults.AddRange(HostRaycastResults); }
    }
}

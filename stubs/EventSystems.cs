// Stand-in for Unity's event system (UnityEngine.EventSystems, not the real engine): the pointer
// data, the handler interfaces the code implements, and a raycast that answers EngineHost.raycastHit.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class EventSystem
    {
        EventSystem() { }

        /// <summary>Never null.</summary>
        public static EventSystem current { get; } = new EventSystem();

        /// <summary>Clears the list, then adds EngineHost.raycastHit if it is set and active.</summary>
        public void RaycastAll(PointerEventData eventDataCurrentPosition, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            GameObject hit = EngineHost.raycastHit;
            if (hit != null && hit.activeInHierarchy) raycastResults.Add(new RaycastResult { gameObject = hit });
        }
    }
}

/*
 * Passes begin, drag and end-drag events on this object straight to the scene factory's shared
 * scroll rect, so dragging here scrolls that view.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Forwards drag events to the scene's scroll view.
/// </summary>
public class DragInRectCtrl : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler

{
    /// <summary>
    /// Read from the factory on every event rather than cached, so it follows whatever scroll rect
    /// the factory currently holds.
    /// </summary>
    ScrollRect scrollRect
    {
        get
        {
            return InterfaceClass.GameSceneFactory.scrollRect;
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        scrollRect.OnBeginDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        scrollRect.OnDrag(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        scrollRect.OnEndDrag(eventData);
    }
}

using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// An item of the bar: it follows a drag, and at its end the object under the pointer is handed to
/// OnTargetAction; a refused item goes back to where the drag began.
/// </summary>
public class DragItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    Vector3 startPosition;

    public void OnBeginDrag(PointerEventData eventData)
    {
        startPosition = transform.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        transform.position = eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (eventData.pointerEnter == null || !OnTargetAction(eventData.pointerEnter.transform))
        {
            transform.position = startPosition;
        }
    }

    /// <summary>
    /// An item with no use refuses every target.
    /// </summary>
    protected virtual bool OnTargetAction(Transform targetTrans)
    {
        return false;
    }
}

/*
 * Tracks one pointer at a time on this UI object. The first press claims it, drags from that
 * pointer add their vertical movement to distY, and its release clears everything one frame later.
 * Pressing and clearing both reset the ScrollRectUILimit in the children, and clearing also
 * releases UIMainManager's scroll block.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchCheck : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    public bool isNowTouching { get; private set; }
    public float distY;
    /// <summary>
    /// -99 means no pointer is claimed; a press is ignored while any other value is held.
    /// </summary>
    int pointerID = -99;
    public void OnDrag(PointerEventData eventData)
    {
        if(pointerID != eventData.pointerId){return;}
        distY += eventData.delta.y;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if(pointerID != -99){return;}

        distY = 0;
        pointerID = eventData.pointerId;
        isNowTouching = true;
        var scrollRect = GetComponentInChildren<ScrollRectUILimit>();
        if(scrollRect != null){scrollRect.dist = 0;}
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if(pointerID != eventData.pointerId){return;}
        Reset();
    }

    private void OnDisable() {
        isNowTouching = false;
        pointerID = -99;
        UIMainManager.Instance.OnlyScrollBlockOff();
        var scrollRect = GetComponentInChildren<ScrollRectUILimit>();
        if(scrollRect != null){ scrollRect.Reset();}
        distY = 0;
    }

    void Reset() { StartCoroutine(ResetNextFrame()); }
    IEnumerator ResetNextFrame()
    {
        // Waiting a frame keeps isNowTouching true for the rest of the release frame.
        yield return null;
        isNowTouching = false;
        pointerID = -99;
        UIMainManager.Instance.OnlyScrollBlockOff();
        UIMainManager.Instance.fastDragBlock = false;
        var scrollUiLimit = GetComponentInChildren<ScrollRectUILimit>();
        if(scrollUiLimit != null){scrollUiLimit.Reset();}
        distY = 0;
    }
}

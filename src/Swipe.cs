/*
 * Detects four-way swipes from a single pointer. A pointer is tracked from press until release or
 * until 0.1 s pass, whichever comes first. At that point the last position is compared with the
 * press position, and a movement of at least 110 screen units fires the event for the dominant
 * direction.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Swipe : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    Vector3 touchDown;
    Vector3 lastTouchPos;

    public UnityEvent swipeLeft;
    public UnityEvent swipeRight;
    public UnityEvent swipeUp;
    public UnityEvent swipeDown;

    /// <summary>
    /// -99 means no pointer is tracked, so a second finger is ignored until Reset.
    /// </summary>
    int pointerId = -99;

    float totalTime = 0f;
    float limitTime = 0.1f;

    public void OnPointerDown(PointerEventData eventData)
    {
        if(pointerId != -99)
        {
            return;
        }

        pointerId = eventData.pointerId;
        touchDown = eventData.position;
        lastTouchPos = touchDown;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if(pointerId != eventData.pointerId)
        {
            return;
        }

        lastTouchPos = eventData.position;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if(pointerId != eventData.pointerId)
        {
            return;
        }

        lastTouchPos = eventData.position;

        // A release inside the time limit is evaluated here. Otherwise Update has already
        // evaluated and reset, and this release fails the pointerId check above.
        if(totalTime < limitTime)
        {
            SwipeInvoke();
        }

        Reset();
    }

    void Reset()
    {
        pointerId = -99;
        totalTime = 0f;
    }

    private void Update()
    {
        if(pointerId == -99)
        {
            return;
        }

        // Once the limit passes, the gesture is judged from the last drag position even while the
        // finger is still down.
        totalTime += Time.deltaTime;

        if(totalTime >= limitTime)
        {
            SwipeInvoke();

            Reset();
        }
    }

    void SwipeInvoke()
    {
        Vector3 distance = lastTouchPos - touchDown;

        // Equal movement on both axes counts as vertical.
        bool isX = Mathf.Abs(distance.x) > Mathf.Abs(distance.y);

        float value = isX ? Mathf.Abs(distance.x) : Mathf.Abs(distance.y);

        // For example, a move of x -150 and y 40 is horizontal with 150 ≥ 110, so swipeLeft fires.
        // A move of 100 on its main axis fires nothing.
        if (value < 110f)
        {
            return;
        }

        if (isX)
        {
            if(distance.x < 0f)
            {
                swipeLeft.Invoke();
            }
            else
            {
                swipeRight.Invoke();
            }
        }
        else
        {
            if(distance.y < 0f)
            {
                swipeDown.Invoke();
            }
            else
            {
                swipeUp.Invoke();
            }
        }
    }
}

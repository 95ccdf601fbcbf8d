/*
 * Watches a scroll content RectTransform each frame. While the parent TouchCheck reports a touch
 * whose distY magnitude is at least 2, it sets UIMainManager's fastDragBlock, turns the scroll
 * block on and re-enables the event system. After the touch ends it schedules Reset in 0.3
 * seconds, which clears the flag and resets the scroll block. OnDisable cancels any pending Reset.
 */
using UnityEngine;

/// <summary>
/// 스크롤 리소스 제한(계산 스크립트)
/// </summary>
public class ScrollRectUILimit : MonoBehaviour
{
    private TouchCheck myTouchCheck;

    private float totalTime;
    private float coolTime = 0.1f;      // 냉각 시간

    private Vector3 prevPos = Vector3.zero;
    private int pointerID = -99;

    /// <summary>
    /// 계층에 속한 자신의 Transform
    /// </summary>
    [HideInInspector]
    public RectTransform rectTransform;

    [HideInInspector]
    public float dist = 0f;

    private float startPosX;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        myTouchCheck = GetComponentInParent<TouchCheck>();
    }

    private void Start()
    {
        startPosX = transform.position.x;
    }

    private void LateUpdate()
    {
        // 무기 정보 팝업이 띄어져 있으면 빠른 드래그를 하지 않도록 리턴
        if (Mathf.Abs(transform.position.x) > 0.01f)
        {
            return;
        }

        if (myTouchCheck.isNowTouching)
        {
            // Adds the vertical movement since the previous frame, so an anchored y going from 100
            // to 130 adds 30.
            dist += Mathf.Abs(rectTransform.anchoredPosition3D.y - prevPos.y);

            if (Mathf.Abs(myTouchCheck.distY) >= 2f)
            {
                UIMainManager.Instance.fastDragBlock = true;

                UIMainManager.Instance.OnlyScrollBlockOn();

                if (UIMainManager.Instance.eventSystem.enabled == false)
                {
                    UIMainManager.Instance.eventSystem.enabled = true;
                }
            }
        }
        else
        {
            // This branch runs every frame without a touch, so the guard keeps only one pending
            // Reset.
            if (IsInvoking("Reset") == false)
            {
                Invoke("Reset", 0.3f);
            }

            dist = 0f;
        }

        // Updated even when not touching, so the first delta of a new touch is measured from the
        // last frame.
        prevPos = rectTransform.anchoredPosition3D;
    }

    private void OnDisable()
    {
        if (IsInvoking("Reset"))
        {
            CancelInvoke("Reset");
        }
    }

    public void Reset()
    {
        UIMainManager.Instance.fastDragBlock = false;
        dist = 0f;
        UIMainManager.Instance.OnlyScrollBlockReset();
    }
}

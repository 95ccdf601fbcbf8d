/*
 * UI button driven by the EventSystem that has two modes. As a plain button it invokes onDownEvent
 * on press and onUpEvent on release. In slide mode, dragging moves a slide handle vertically, and
 * releasing past a threshold fires onSlideEvent instead of onUpEvent. pointerId tracks the pointer
 * that pressed the button, with -99 meaning none. Reset clears it, restores the visuals and
 * animates the handle back.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CustomButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    public UnityEngine.UI.Image targetImage;
    public Image targetSlideImage;
    public UnityEngine.UI.Image swipeImage;
    public UnityEngine.UI.Image glowImage;

    public ButtonType type;
    public bool isButtonBlock;
    public bool isMultiTouchActive;


    public Sprite onDownSprite;
    public Sprite onUpSprite;

    public bool isSlideSkill;

    [SerializeField]
    private RectTransform slideRectransform;

    [SerializeField] private UnityEvent onDownEvent;
    [SerializeField] private UnityEvent onUpEvent;
    [SerializeField] private UnityEvent onSlideEvent;


    private Vector3 startPos;
    private RectTransform myRectTransform;
    private Canvas myCanvas;

    public GameObject slideArrowImage;
    private Sprite myOriginalSprite;

    [SerializeField]
    private Sprite slideImageSprite;

    /// <summary>
    /// -99 is the "no active pointer" sentinel. Unless multi-touch is enabled, a second press is
    /// ignored while this holds any other value.
    /// </summary>
    private int pointerId = -99;

    public Color onDownColor = new Color(0.3f, 0.3f, 0.3f, 1f);
    public Color onUpColor = Color.white;

    private void Awake()
    {
        if (targetImage == null)
        {
            targetImage = GetComponent<Image>();
        }

        this.myRectTransform = this.transform as RectTransform;
        this.startPos = this.myRectTransform.anchoredPosition3D;
        this.myCanvas = GetComponentInParent<Canvas>();

        // myOriginalSprite is captured from targetImage and is not read again in this class.
        this.myOriginalSprite = targetImage.sprite;
    }

    private void Start()
    {
        // Every button starts in non-slide mode, whatever isSlideSkill was set to in the
        // inspector.
        SlideOff();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (isMultiTouchActive == false && pointerId != -99)
        {
            return;
        }

        if (isButtonBlock)
        {
            return;
        }

        // The down event is deferred to the end of the current frame by the coroutine. Visual
        // feedback and pointerId, set below, happen immediately.
        StartCoroutine(OnPointerDownInvokeCorou());

        pointerId = eventData.pointerId;

        switch (type)
        {
            case ButtonType.Color:
                targetImage.color = onDownColor;
                if (targetSlideImage)
                {
                    targetSlideImage.color = onDownColor;
                }

                break;
            case ButtonType.Sprite:
                targetImage.sprite = onDownSprite;
                break;
            default:
                break;
        }

        if (slideRectransform != null)
        {
            // A handle above 250 is still in the release animation from Reset, so a new press
            // snaps it back to the bottom.
            if (slideRectransform.anchoredPosition3D.y > 250f)
            {
                slideRectransform.anchoredPosition3D = Vector3.zero;
            }
        }
    }


    private IEnumerator OnPointerDownInvokeCorou()
    {
        yield return new WaitForEndOfFrame();
        onDownEvent.Invoke();
    }


    public void OnDrag(PointerEventData eventData)
    {
        // When multi-touch is enabled, drags from any pointer move the handle.
        if (isMultiTouchActive == false && pointerId != eventData.pointerId)
        {
            return;
        }

        if (isSlideSkill == false)
        {
            return;
        }

        Vector2 currentPos = this.slideRectransform.anchoredPosition;
        // The pointer is converted into this button's local rect, and only its y value is applied
        // to the handle, which is clamped to 0–356. The x position stays where it was.
        currentPos.y = GetLocalAnchoredPos(eventData.position).y;
        currentPos.y = Mathf.Clamp(currentPos.y, 0, 356);
        this.slideRectransform.anchoredPosition = currentPos;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (isMultiTouchActive == false && pointerId != eventData.pointerId)
        {
            return;
        }


        if (isSlideSkill)
        {
            // Releasing with the handle above 180, roughly half of the 356 range, counts as a
            // completed slide. Anything lower counts as an ordinary release.
            if (slideRectransform.anchoredPosition3D.y > 180f)
            {
                this.onSlideEvent.Invoke();
            }
            else
            {
                this.onUpEvent.Invoke();
            }
        }
        else
        {
            this.onUpEvent.Invoke();
        }


        Reset();
    }

    private void OnDisable()
    {
        Reset();
    }

    /// <summary>
    /// Also runs on OnDisable so that a button hidden mid-press does not keep its pointer or
    /// pressed look.
    /// </summary>
    private void Reset()
    {
        pointerId = -99;
        switch (type)
        {
            case ButtonType.Color:
                targetImage.color = onUpColor;
                if (targetSlideImage)
                {
                    targetSlideImage.color = onUpColor;
                }

                break;
            case ButtonType.Sprite:
                targetImage.sprite = onUpSprite;
                break;
            default:
                break;
        }

        if (slideRectransform != null)
        {
            // A handle above 250 plays a finish animation. It jumps to the top at 356 and scales
            // up to 1.15, then after a 0.4 s delay returns to 0 and scale 1. SetUpdate(true) makes
            // these tweens ignore Time.timeScale, so they still run while the game is paused.
            if (slideRectransform.anchoredPosition3D.y > 250f)
            {
                Debug.Log(slideRectransform.anchoredPosition3D);

                slideRectransform.DOAnchorPosY(356.0f, 0.15f).SetUpdate(true).OnComplete(() =>
                {
                    slideRectransform.DOAnchorPosY(0.0f, 0.15f).SetUpdate(true).SetDelay(0.4f);
                });

                slideRectransform.DOScale(1.15f, 0.15f).SetUpdate(true).OnComplete(() =>
                {
                    slideRectransform.DOScale(1.0f, 0.15f).SetUpdate(true).SetDelay(0.4f);
                });
            }
            else
            {
                slideRectransform.DOAnchorPosY(0.0f, 0.2f).SetUpdate(true);
            }
        }
    }

    public void SetSlideSprite(Sprite sprite)
    {
        this.slideImageSprite = sprite;
        this.targetSlideImage.sprite = slideImageSprite;
    }

    private Vector2 GetLocalAnchoredPos(Vector2 screenPos)
    {
        Vector2 retVal;
        // Screen-space-overlay canvases require a null camera for this conversion, and other
        // render modes use the canvas's worldCamera. A failed conversion yields (0,0).
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(this.myRectTransform, screenPos,
            this.myCanvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : this.myCanvas.worldCamera, out retVal))
        {
            return retVal;
        }

        return Vector2.zero;
    }

    /// <summary>
    /// Slide mode hides the base image, shows the arrow and makes the glow fully opaque. SlideOff
    /// reverses all three.
    /// </summary>
    public void SlideOn()
    {
        this.isSlideSkill = true;
        if (slideArrowImage)
        {
            slideArrowImage.SetActive(true);
        }

        this.ButtonSpriteSlide();

        if (glowImage)
        {
            Color retCol = glowImage.color;
            retCol.a = 1f;
            glowImage.color = retCol;
        }
    }

    public void SlideOff()
    {
        this.isSlideSkill = false;
        if (slideArrowImage)
        {
            slideArrowImage.SetActive(false);
        }

        if (glowImage)
        {
            Color retCol = glowImage.color;
            retCol.a = 0f;
            glowImage.color = retCol;
        }

        this.ButtonSpriteOriginal();
    }


    public void ButtonSpriteOriginal()
    {
        targetImage.gameObject.SetActive(true);
    }

    public void ButtonSpriteSlide()
    {
        targetImage.gameObject.SetActive(false);
    }

    public void SetSlideBarSprite(Sprite sprite)
    {
        if (this.swipeImage != null)
        {
            this.swipeImage.sprite = sprite;
        }
    }

    /// <summary>
    /// The hue is applied to both images, but each image keeps its own current alpha, so the glow
    /// stays hidden or shown as SlideOn or SlideOff left it.
    /// </summary>
    public void SetSlideColor(Color color)
    {
        Color retColor = color;
        if (this.swipeImage != null)
        {
            retColor.a = this.swipeImage.color.a;
            this.swipeImage.color = retColor;
        }

        if (this.glowImage != null)
        {
            retColor.a = this.glowImage.color.a;
            this.glowImage.color = retColor;
        }
    }


    public void SlideFillAmount(float ratio)
    {
        this.targetSlideImage.fillAmount = ratio;
    }
}

/*
 * Button that reads raw touches every frame instead of using the EventSystem. It raycasts each new
 * touch from the parent camera against 2D colliders on the "UI" layer. When the hit collider is
 * this object's own, it records the finger and fires onDownEvent. When that same finger ends or is
 * canceled, it fires onUpEvent and restores the idle look.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class CustomButtonCollider2d : MonoBehaviour
{
    private Camera uiCamera;

    [HideInInspector]
    public Collider2D collider2D;

    public Image targetImage;
    public ButtonType type;

    public bool isButtonBlock;
    public bool isMultiTouchActive;

    public Sprite onDownSprite;
    public Sprite onUpSprite;

    [SerializeField] private UnityEvent onDownEvent;
    [SerializeField] private UnityEvent onUpEvent;

    private int pointerId = -99;

    public Color onDownColor = new Color(0.3f, 0.3f, 0.3f, 1f);
    public Color onUpColor = Color.white;

    private void Awake()
    {
        if (targetImage == null)
        {
            targetImage = GetComponent<Image>();
        }

        this.uiCamera = GetComponentInParent<Camera>();
        this.collider2D = GetComponent<Collider2D>();
    }

    private void Reset()
    {
        switch (type)
        {
            case ButtonType.Color:
                targetImage.color = onUpColor;
                break;
            case ButtonType.Sprite:
                targetImage.sprite = onUpSprite;
                break;
            default:
                break;
        }
    }

    private void Update()
    {
        // While the game manager's touch block is set, no touch is processed, including touch
        // ends, so pointerId can remain set until a later frame.
        if (UIGameManager.Instance.isTouchBlock == true)
        {
            return;
        }

        for (var i = 0; i < Input.touchCount; i++)
        {
            if (Input.GetTouch(i).phase == TouchPhase.Began)
            {
                Ray ray = uiCamera.ScreenPointToRay(Input.GetTouch(i).position);
                // Only the first collider along the ray, within 100 units, is tested, so another
                // UI collider in front of this one takes the press.
                RaycastHit2D hit2D = Physics2D.Raycast(ray.origin, ray.direction, 100, LayerMask.GetMask("UI"));
                if (hit2D.collider != null)
                {
                    if (hit2D.collider == this.collider2D)
                    {
                        // If several fingers begin on the button, the last one in this frame's
                        // list overwrites pointerId, and only that finger's release fires
                        // onUpEvent.
                        pointerId = Input.GetTouch(i).fingerId;
                        onDownEvent.Invoke();
                        switch (type)
                        {
                            case ButtonType.Color:
                                targetImage.color = onDownColor;
                                break;
                            case ButtonType.Sprite:
                                targetImage.sprite = onDownSprite;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            else if ((Input.GetTouch(i).phase == TouchPhase.Ended || Input.GetTouch(i).phase == TouchPhase.Canceled)
                && Input.GetTouch(i).fingerId == pointerId)
            {
                pointerId = -99;
                onUpEvent.Invoke();
                Reset();
            }
        }
    }
}

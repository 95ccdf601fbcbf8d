// Stand-in for Unity UI: Graphic, Image, Text, Button, Selectable (UnityEngine.UI) and Canvas, CanvasGroup,
// Font, RectTransformUtility (UnityEngine). Nothing is drawn; each keeps what the scripts set and read.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public int sortingOrder;
        public bool overrideSorting;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;
    }

    public sealed class Font : Object
    {
        public Font()
        {
        }

        public Font(string name)
        {
            this.name = name;
        }
    }

    public static class RectTransformUtility
    {
        // The point where the screen point's ray meets the rect's plane. An overlay canvas (cam == null) has its
        // world positions in screen pixels; otherwise the camera's conversion gives the ray.
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            Ray ray = cam == null ? new Ray(new Vector3(screenPoint.x, screenPoint.y, -100f), Vector3.forward) : cam.ScreenPointToRay(screenPoint);
            Vector3 normal = rect.rotation * Vector3.back;
            float denom = Vector3.Dot(normal, ray.direction);
            worldPoint = Vector3.zero;
            if (Mathf.Abs(denom) < 1E-06f)
            {
                return false;
            }
            float t = Vector3.Dot(normal, rect.position - ray.origin) / denom;
            worldPoint = ray.GetPoint(t);
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out Vector3 world))
            {
                return false;
            }
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out Vector2 local) && rect.rect.Contains(local);
        }

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;

        public bool raycastTarget = true;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        public Canvas canvas
        {
            get { return GetComponentInParent<Canvas>(true); }
        }

        public virtual void SetNativeSize()
        {
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
        public bool maskable = true;
    }

    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple = 0,
            Sliced = 1,
            Tiled = 2,
            Filled = 3
        }

        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite;
        public Type type;
        public bool preserveAspect;

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        // The rect takes the sprite's size in pixels.
        public override void SetNativeSize()
        {
            if (sprite != null)
            {
                rectTransform.sizeDelta = sprite.rect.size;
            }
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";

        public Font font;
        public int fontSize = 14;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;

        /// <summary>
        /// Unity's IsInteractable also returns false when a parent CanvasGroup is not interactable;
        /// this stub reads only the flag.
        /// </summary>
        public bool IsInteractable()
        {
            return interactable;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        // A click reaches the listeners only while the button is active, enabled and interactable.
        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
            {
                m_OnClick.Invoke();
            }
        }
    }
}

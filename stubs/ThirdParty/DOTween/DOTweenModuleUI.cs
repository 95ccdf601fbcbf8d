// Stands in for DOTween's UI module, DOTweenModuleUI (namespace DG.Tweening): RectTransform, Image and CanvasGroup shortcuts.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Each shortcut builds a Tweener on the target for duration from a function that reads the
    /// target's current value as the start and returns a setter writing the Lerp toward endValue at
    /// progress p; the X and Y versions rewrite only one axis.
    /// </summary>
    public static class DOTweenModuleUI
    {
        public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.anchoredPosition3D;
                return p => target.anchoredPosition3D = TweenManager.Lerp(from, endValue, p, snapping);
            });
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.anchoredPosition.x;
                return p =>
                {
                    Vector2 v = target.anchoredPosition;
                    v.x = TweenManager.Snap(TweenManager.Lerp(from, endValue, p), snapping);
                    target.anchoredPosition = v;
                };
            });
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.anchoredPosition.y;
                return p =>
                {
                    Vector2 v = target.anchoredPosition;
                    v.y = TweenManager.Snap(TweenManager.Lerp(from, endValue, p), snapping);
                    target.anchoredPosition = v;
                };
            });
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                Vector2 from = target.sizeDelta;
                return p => target.sizeDelta = TweenManager.Lerp(from, endValue, p, snapping);
            });
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Color from = target.color;
                return p => target.color = TweenManager.Lerp(from, endValue, p);
            });
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.alpha;
                return p => target.alpha = TweenManager.Lerp(from, endValue, p);
            });
        }
    }
}

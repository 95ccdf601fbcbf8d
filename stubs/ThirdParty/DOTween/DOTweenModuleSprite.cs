// Stands in for DOTween's sprite module, DOTweenModuleSprite (namespace DG.Tweening): the SpriteRenderer color shortcut.
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenModuleSprite
    {
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Color from = target.color;
                return p => target.color = TweenManager.Lerp(from, endValue, p);
            });
        }
    }
}

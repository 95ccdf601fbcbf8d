// Stands in for DOTween's ShortcutExtensions (namespace DG.Tweening): the Transform shortcuts, shakes and DOKill src/ calls.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.position;
                return p => target.position = TweenManager.Lerp(from, endValue, p, snapping);
            });
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.position.x;
                return p =>
                {
                    Vector3 v = target.position;
                    v.x = TweenManager.Snap(TweenManager.Lerp(from, endValue, p), snapping);
                    target.position = v;
                };
            });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.position.y;
                return p =>
                {
                    Vector3 v = target.position;
                    v.y = TweenManager.Snap(TweenManager.Lerp(from, endValue, p), snapping);
                    target.position = v;
                };
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.localPosition.x;
                return p =>
                {
                    Vector3 v = target.localPosition;
                    v.x = TweenManager.Snap(TweenManager.Lerp(from, endValue, p), snapping);
                    target.localPosition = v;
                };
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return p => target.localScale = TweenManager.Lerp(from, endValue, p, false);
            });
        }

        // Fast: each Euler angle turns the short way (at most 180 degrees).
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // The mode argument is ignored. RotateMode here has only Fast, so every call turns
            // each Euler angle the short way as set up below, which is what DOTween's default Fast
            // mode also does.
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.eulerAngles;
                Vector3 to = new Vector3(from.x + ShortAngle(from.x, endValue.x), from.y + ShortAngle(from.y, endValue.y),
                    from.z + ShortAngle(from.z, endValue.z));
                return p =>
                {
                    Vector3 e = TweenManager.Lerp(from, to, p, false);
                    target.rotation = Quaternion.Euler(e.x, e.y, e.z);
                };
            });
        }

        // Shakes localPosition in the XY plane around its start value and ends exactly on it.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10,
            float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                Vector3[] points = ShakePoints(duration, strength, vibrato, randomness, fadeOut, true);
                return p =>
                {
                    Vector3 o = PointOnPath(points, p);
                    target.localPosition = p == 1f ? from
                        : new Vector3(TweenManager.Snap(from.x + o.x, snapping), TweenManager.Snap(from.y + o.y, snapping), from.z);
                };
            });
        }

        // Shakes localRotation by Euler offsets (degrees) on all three axes and ends exactly on its start value.
        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90, int vibrato = 10,
            float randomness = 90, bool fadeOut = true)
        {
            return new Tweener(target, duration, () =>
            {
                Quaternion from = target.localRotation;
                Vector3[] points = ShakePoints(duration, strength, vibrato, randomness, fadeOut, false);
                return p =>
                {
                    Vector3 o = PointOnPath(points, p);
                    target.localRotation = p == 1f ? from : from * Quaternion.Euler(o.x, o.y, o.z);
                };
            });
        }

        // Kills the tweens on target; complete = true first sets their end value and fires OnComplete. Returns the number killed.
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.Kill(target, complete);
        }

        static float ShortAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f)
                d -= 360f;
            else if (d < -180f)
                d += 360f;
            return d;
        }

        // Offsets the shake passes through, one per vibration: zero first, each pointing roughly opposite to the
        // previous one (randomness in degrees), of size strength (falling to zero when fadeOut), zero last.
        static Vector3[] ShakePoints(float duration, float strength, int vibrato, float randomness, bool fadeOut, bool flat)
        {
            int count = Math.Max(2, (int)(vibrato * duration));
            Vector3[] points = new Vector3[count + 1];
            float angle = UnityEngine.Random.Range(0f, 360f);
            for (int i = 1; i < count; i++)
            {
                if (i > 1)
                    angle += 180f + UnityEngine.Random.Range(-randomness, randomness);
                float size = fadeOut ? strength * (count - i) / count : strength;
                float rad = angle * MathF.PI / 180f;
                Vector3 dir = new Vector3(MathF.Cos(rad), MathF.Sin(rad), flat ? 0f : UnityEngine.Random.Range(-1f, 1f));
                float length = MathF.Sqrt(dir.x * dir.x + dir.y * dir.y + dir.z * dir.z);
                points[i] = new Vector3(dir.x / length * size, dir.y / length * size, dir.z / length * size);
            }
            points[count] = Vector3.zero;
            return points;
        }

        static Vector3 PointOnPath(Vector3[] points, float p)
        {
            int segments = points.Length - 1;
            float pos = Math.Clamp(p, 0f, 1f) * segments;
            int i = Math.Min((int)pos, segments - 1);
            return TweenManager.Lerp(points[i], points[i + 1], pos - i, false);
        }
    }
}

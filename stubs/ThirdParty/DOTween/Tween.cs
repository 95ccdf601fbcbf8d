// Stands in for DOTween's Tween and Tweener classes and its tween manager (namespace DG.Tweening).
// Tweens run once a frame from UnityEngine.EngineLoop.TweenUpdate and are cleared by EngineLoop.OnReset.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal readonly Component target;
        internal readonly float duration;
        internal float delay;
        internal Ease ease = Ease.Unset;
        internal bool isIndependentUpdate;
        internal TweenCallback onComplete;
        internal bool active = true;

        // Reads the start value and returns the setter of the eased progress (1 = exact end value).
        readonly Func<Action<float>> startup;
        Action<float> apply;
        float elapsedDelay;
        float elapsed;

        internal Tween(Component target, float duration, Func<Action<float>> startup)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            TweenManager.Add(this);
        }

        internal void Update()
        {
            if (target == null)
            {
                active = false;
                return;
            }
            float dt = isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
            if (apply == null)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay)
                    return;
                dt = elapsedDelay - delay;
                apply = startup();
            }
            elapsed += dt;
            if (elapsed >= duration)
                Complete();
            else
                apply(EaseFormulas.Evaluate(ease, elapsed / duration));
        }

        internal void Complete()
        {
            if (apply == null)
                apply = startup();
            active = false;
            apply(1f);
            if (onComplete == null)
                return;
            try
            {
                onComplete();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(Component target, float duration, Func<Action<float>> startup)
            : base(target, duration, startup)
        {
        }
    }

    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static readonly List<Tween> added = new List<Tween>();
        static bool updating;

        static TweenManager()
        {
            EngineLoop.TweenUpdate += Update;
            EngineLoop.OnReset += Clear;
        }

        public static void Add(Tween tween)
        {
            (updating ? added : tweens).Add(tween);
        }

        static void Update()
        {
            updating = true;
            try
            {
                for (int i = 0; i < tweens.Count; i++)
                {
                    if (tweens[i].active)
                        tweens[i].Update();
                }
            }
            finally
            {
                updating = false;
                tweens.RemoveAll(t => !t.active);
                tweens.AddRange(added);
                added.Clear();
            }
        }

        static void Clear()
        {
            tweens.Clear();
            added.Clear();
        }

        public static int Kill(Component target, bool complete)
        {
            List<Tween> found = new List<Tween>();
            foreach (Tween t in tweens)
            {
                if (t.active && ReferenceEquals(t.target, target))
                    found.Add(t);
            }
            foreach (Tween t in added)
            {
                if (t.active && ReferenceEquals(t.target, target))
                    found.Add(t);
            }
            foreach (Tween t in found)
            {
                if (complete)
                    t.Complete();
                else
                    t.active = false;
            }
            return found.Count;
        }

        public static float Lerp(float from, float to, float p)
        {
            return p == 1f ? to : from + (to - from) * p;
        }

        public static float Snap(float value, bool snapping)
        {
            return snapping ? MathF.Round(value) : value;
        }

        public static Vector2 Lerp(Vector2 from, Vector2 to, float p, bool snapping)
        {
            return new Vector2(Snap(Lerp(from.x, to.x, p), snapping), Snap(Lerp(from.y, to.y, p), snapping));
        }

        public static Vector3 Lerp(Vector3 from, Vector3 to, float p, bool snapping)
        {
            return new Vector3(Snap(Lerp(from.x, to.x, p), snapping), Snap(Lerp(from.y, to.y, p), snapping),
                Snap(Lerp(from.z, to.z, p), snapping));
        }

        public static Color Lerp(Color from, Color to, float p)
        {
            return new Color(Lerp(from.r, to.r, p), Lerp(from.g, to.g, p), Lerp(from.b, to.b, p), Lerp(from.a, to.a, p));
        }
    }
}

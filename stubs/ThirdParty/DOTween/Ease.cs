// Stands in for DOTween's Ease and RotateMode enums and TweenCallback delegate (namespace DG.Tweening),
// with the eases that src/ names and the standard easing formulas.
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset,
        Linear,
        OutSine,
        OutQuad,
        InCubic,
        InOutCubic,
        OutQuint,
        OutElastic,
        InBack,
        OutBack
    }

    public enum RotateMode
    {
        Fast
    }

    public delegate void TweenCallback();

    internal static class EaseFormulas
    {
        const float BackOvershoot = 1.70158f;

        // Eased progress for t in [0, 1]; Unset is DOTween's default ease, OutQuad.
        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutSine:
                    return MathF.Sin(t * MathF.PI * 0.5f);
                case Ease.InCubic:
                    return t * t * t;
                case Ease.InOutCubic:
                    return t < 0.5f ? 4f * t * t * t : 1f - MathF.Pow(-2f * t + 2f, 3f) * 0.5f;
                case Ease.OutQuint:
                    return 1f - MathF.Pow(1f - t, 5f);
                case Ease.OutElastic:
                    if (t <= 0f)
                        return 0f;
                    if (t >= 1f)
                        return 1f;
                    return MathF.Pow(2f, -10f * t) * MathF.Sin((t * 10f - 0.75f) * (2f * MathF.PI / 3f)) + 1f;
                case Ease.InBack:
                    return t * t * ((BackOvershoot + 1f) * t - BackOvershoot);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((BackOvershoot + 1f) * t + BackOvershoot) + 1f;
                default:
                    return t * (2f - t);
            }
        }
    }
}

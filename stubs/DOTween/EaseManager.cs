// Stand-in for DG.Tweening's ease curves: DOTween's formulas (default overshoot 1.70158, elastic period 0.3); Unset and others as OutQuad.
using System;

namespace DG.Tweening
{
    internal static class EaseManager
    {
        const float Overshoot = 1.70158f;
        const float PiOver2 = (float)(Math.PI / 2);
        const float TwoPi = (float)(Math.PI * 2);

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InSine:
                    return 1f - (float)Math.Cos(t * PiOver2);
                case Ease.OutSine:
                    return (float)Math.Sin(t * PiOver2);
                case Ease.InOutSine:
                    return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.InQuad:
                    return t * t;
                case Ease.InOutQuad:
                    t *= 2f;
                    if (t < 1f)
                        return 0.5f * t * t;
                    t -= 1f;
                    return -0.5f * (t * (t - 2f) - 1f);
                case Ease.OutCubic:
                    t -= 1f;
                    return t * t * t + 1f;
                case Ease.InOutCubic:
                    t *= 2f;
                    if (t < 1f)
                        return 0.5f * t * t * t;
                    t -= 2f;
                    return 0.5f * (t * t * t + 2f);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((Overshoot + 1f) * t + Overshoot) + 1f;
                case Ease.OutElastic:
                    return OutElastic(t);
                case Ease.InOutElastic:
                    return InOutElastic(t);
                case Ease.OutBounce:
                    return OutBounce(t);
                case Ease.Flash:
                    return Flash(t);
                default:
                    return -t * (t - 2f);
            }
        }

        static float OutElastic(float t)
        {
            if (t <= 0f)
                return 0f;
            if (t >= 1f)
                return 1f;
            const float period = 0.3f;
            float s = period / TwoPi * (float)Math.Asin(1f / Overshoot);
            return Overshoot * (float)Math.Pow(2, -10 * t) * (float)Math.Sin((t - s) * TwoPi / period) + 1f;
        }

        static float InOutElastic(float t)
        {
            if (t <= 0f)
                return 0f;
            if (t >= 1f)
                return 1f;
            const float period = 0.3f * 1.5f;
            float s = period / TwoPi * (float)Math.Asin(1f / Overshoot);
            t = t * 2f - 1f;
            if (t < 0f)
                return -0.5f * (Overshoot * (float)Math.Pow(2, 10 * t) * (float)Math.Sin((t - s) * TwoPi / period));
            return Overshoot * (float)Math.Pow(2, -10 * t) * (float)Math.Sin((t - s) * TwoPi / period) * 0.5f + 1f;
        }

        static float OutBounce(float t)
        {
            if (t < 1f / 2.75f)
                return 7.5625f * t * t;
            if (t < 2f / 2.75f)
            {
                t -= 1.5f / 2.75f;
                return 7.5625f * t * t + 0.75f;
            }
            if (t < 2.5f / 2.75f)
            {
                t -= 2.25f / 2.75f;
                return 7.5625f * t * t + 0.9375f;
            }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }

        // DOTween's Flash with the default overshoot (1.70158 flashes) and period 0: back and forth between start and end.
        static float Flash(float t)
        {
            float stepDuration = 1f / Overshoot;
            int stepIndex = Math.Max(1, (int)Math.Ceiling(t * Overshoot));
            float local = t - stepDuration * (stepIndex - 1);
            if (stepIndex % 2 == 0)
                return 1f - local / stepDuration;
            return local / stepDuration;
        }
    }
}

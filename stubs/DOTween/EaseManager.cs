// Stand-in for DG.Tweening's ease curves: DOTween's formulas for Linear and OutBack (default overshoot 1.70158); Unset and others as OutQuad.
namespace DG.Tweening
{
    internal static class EaseManager
    {
        const float Overshoot = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((Overshoot + 1f) * t + Overshoot) + 1f;
                default:
                    return -t * (t - 2f);
            }
        }
    }
}

// Stand-in for DOTween (DG.Tweening): the easing curves, mapping a 0..1 time to a 0..1 (or overshooting) progress.
using System;

namespace DG.Tweening
{
    internal static class EaseCurves
    {
        internal const float DefaultOvershoot = 1.70158f;

        internal static float Evaluate(Ease ease, float t, float overshoot)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutQuad:
                    return t * (2 - t);
                case Ease.InOutQuad:
                    return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case Ease.OutCubic:
                    return 1 - (1 - t) * (1 - t) * (1 - t);
                case Ease.InCirc:
                    return 1 - (float)Math.Sqrt(Math.Max(0, 1 - t * t));
                case Ease.OutCirc:
                    return (float)Math.Sqrt(Math.Max(0, 1 - (t - 1) * (t - 1)));
                case Ease.InBack:
                    return t * t * ((overshoot + 1) * t - overshoot);
                case Ease.OutBack:
                    float u = t - 1;
                    return u * u * ((overshoot + 1) * u + overshoot) + 1;
                case Ease.Flash:
                    return Flash(t, overshoot);
                case Ease.InOutFlash:
                    return Flash(Evaluate(Ease.InOutQuad, t, overshoot), overshoot);
                default:
                    return t;
            }
        }

        // The value blinks between start and end (overshoot, rounded, is the number of times it
        // reaches the end) and finishes at the end.
        private static float Flash(float t, float overshoot)
        {
            int flashes = Math.Max(1, (int)Math.Round(overshoot));
            return (float)Math.Abs(Math.Sin(t * (flashes - 0.5) * Math.PI));
        }
    }
}

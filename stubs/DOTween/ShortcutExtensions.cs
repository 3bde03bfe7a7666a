// Stand-in for DOTween (DG.Tweening): the tween shortcuts on Transform (scale, move, rotate, path).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Each shortcut builds a Tweener whose setup reads the start value when the tween starts and
    /// returns a setter that lerps to the end value, adding one whole span for each completed
    /// Incremental loop.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return (t, loop) => target.localScale = LerpVector(from, endValue, t, loop);
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                return (t, loop) => target.localPosition = LerpVector(from, endValue, t, loop);
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.localPosition.x;
                return (t, loop) =>
                {
                    Vector3 p = target.localPosition;
                    p.x = Tweener.Lerp(from, endValue, t, loop);
                    target.localPosition = p;
                };
            });
        }

        // Turns the shortest way to the given local angles.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localEulerAngles;
                Vector3 to = ShortestTurn(from, endValue);
                return (t, loop) => target.localEulerAngles = LerpVector(from, to, t, loop);
            });
        }

        // Fast: the shortest way to the given world angles. LocalAxisAdd: adds the given angles to
        // the local rotation (so -360 on z is one full turn).
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            if (mode == RotateMode.LocalAxisAdd)
            {
                return new Tweener(target, duration, () =>
                {
                    Vector3 from = target.localEulerAngles;
                    return (t, loop) => target.localEulerAngles = LerpVector(from, from + endValue, t, loop);
                });
            }
            // Every mode but LocalAxisAdd takes the shortest turn here, unlike DOTween, where
            // FastBeyond360 turns the full amount and WorldAxisAdd adds on world axes.
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.eulerAngles;
                Vector3 to = ShortestTurn(from, endValue);
                return (t, loop) => target.eulerAngles = LerpVector(from, to, t, loop);
            });
        }

        // Moves the world position along straight lines from where it is through the points, at an
        // even speed.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D)
        {
            // pathType and pathMode are not read, so the path is always straight lines, unlike
            // DOTween, where PathType.CatmullRom curves through the points.
            return new Tweener(target, duration, () =>
            {
                var points = new List<Vector3> { target.position };
                points.AddRange(path);
                var lengths = new float[points.Count];
                for (int i = 1; i < points.Count; i++)
                {
                    lengths[i] = lengths[i - 1] + (points[i] - points[i - 1]).magnitude;
                }
                float total = lengths[points.Count - 1];
                return (t, loop) =>
                {
                    float d = Math.Min(Math.Max(t, 0), 1) * total;
                    int i = 1;
                    while (i < points.Count - 1 && lengths[i] < d)
                    {
                        i++;
                    }
                    if (points.Count == 1)
                    {
                        return;
                    }
                    float segment = lengths[i] - lengths[i - 1];
                    float k = segment > 0 ? (d - lengths[i - 1]) / segment : 1;
                    target.position = points[i - 1] + (points[i] - points[i - 1]) * k;
                };
            });
        }

        internal static Vector3 LerpVector(Vector3 from, Vector3 to, float t, int loop)
        {
            return from + (to - from) * (t + loop);
        }

        private static Vector3 ShortestTurn(Vector3 from, Vector3 to)
        {
            return new Vector3(from.x + DeltaAngle(from.x, to.x), from.y + DeltaAngle(from.y, to.y), from.z + DeltaAngle(from.z, to.z));
        }

        private static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f)
            {
                d -= 360f;
            }
            else if (d <= -180f)
            {
                d += 360f;
            }
            return d;
        }
    }
}

// Stand-in for DOTween (DG.Tweening): a tween of one value of an engine object, from its value at start to an end value.
using System;

namespace DG.Tweening
{
    public class Tweener : Tween
    {
        private readonly UnityEngine.Object target;
        private readonly float duration;
        private readonly Func<Action<float, int>> setup;
        private Action<float, int> apply;

        // `setup` runs when the tween starts (after its delay), reads the start value and returns
        // the setter: (eased progress, completed Incremental loops) => value.
        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float, int>> setup) : base(Ease.OutQuad)
        {
            this.target = target;
            this.duration = duration;
            this.setup = setup;
        }

        internal override float Duration
        {
            get { return duration; }
        }

        internal override bool RenderLoop(int loop, float pos, bool backward)
        {
            if (target == null)
            {
                return false;
            }
            if (apply == null)
            {
                apply = setup();
            }
            float t = duration > 0 ? pos / duration : 1;
            if (backward)
            {
                t = 1 - t;
            }
            apply(EaseCurves.Evaluate(ease, t, overshoot), loopType == LoopType.Incremental ? loop : 0);
            return true;
        }

        internal static float Lerp(float from, float to, float t, int loop)
        {
            return from + (to - from) * (t + loop);
        }
    }
}

// Stand-in for DOTween (DG.Tweening): what tweeners and sequences share (delay, loops, ease, callbacks, kill).
using System;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease;
        internal float overshoot = EaseCurves.DefaultOvershoot;
        internal bool isIndependentUpdate;
        internal TweenCallback onComplete;
        internal TweenCallback onKill;
        internal bool nested;
        internal bool killed;
        internal bool started;
        private float elapsed;
        internal bool nestedComplete;

        internal Tween(Ease defaultEase)
        {
            ease = defaultEase;
            TweenManager.Add(this);
        }

        // Length of one loop.
        internal abstract float Duration { get; }

        // Time the tween takes inside a sequence: its delay and all its loops (an endless one counts once).
        internal float Span
        {
            get { return delay + Duration * Math.Max(loops, 1); }
        }

        // Shows the tween at time `pos` of loop `loop`; false when its target has been destroyed.
        internal abstract bool RenderLoop(int loop, float pos, bool backward);

        // One frame of a tween that is not inside a sequence.
        internal void Advance(float deltaTime)
        {
            elapsed += deltaTime;
            if (elapsed < delay)
            {
                return;
            }
            float time = elapsed - delay;
            bool done = loops >= 0 && time >= Duration * loops;
            if (!Render(time))
            {
                Kill();
                return;
            }
            if (done && !killed)
            {
                Fire(onComplete);
                Kill();
            }
        }

        // Shows the tween `time` seconds after its delay, loops included.
        internal bool Render(float time)
        {
            float duration = Duration;
            int loop = 0;
            float pos = duration;
            if (loops >= 0 && time >= duration * loops)
            {
                loop = Math.Max(loops - 1, 0);
            }
            else if (duration > 0)
            {
                loop = (int)(time / duration);
                pos = time - loop * duration;
            }
            started = true;
            return RenderLoop(loop, pos, loopType == LoopType.Yoyo && loop % 2 == 1);
        }

        // Shows the tween at `local` seconds from its place in a sequence (its delay included),
        // calling OnComplete when it reaches its end.
        internal bool RenderNested(float local)
        {
            if (local < delay)
            {
                nestedComplete = false;
                return started ? Render(0) : true;
            }
            bool ok = Render(local - delay);
            if (local < Span)
            {
                nestedComplete = false;
            }
            else if (!nestedComplete)
            {
                nestedComplete = true;
                Fire(onComplete);
            }
            return ok;
        }

        // Back to its start values when its sequence starts a new loop.
        internal virtual void Rewind()
        {
            nestedComplete = false;
            if (started)
            {
                Render(0);
            }
        }

        internal virtual void Kill()
        {
            if (killed)
            {
                return;
            }
            killed = true;
            Fire(onKill);
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}

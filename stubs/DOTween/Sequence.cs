// Stand-in for DOTween (DG.Tweening): a timeline of tweens, intervals and callbacks played as one tween.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public class Sequence : Tween
    {
        private class Item
        {
            public float start;
            public Tween tween;
            public TweenCallback callback;

            public float End
            {
                get { return start + (tween != null ? tween.Span : 0); }
            }
        }

        // Position before the first frame, so that items at 0 are reached.
        private const float Before = -1e-4f;

        private readonly List<Item> items = new List<Item>();
        private float duration;
        private float lastStart;
        private int curLoop;
        private float curPos = Before;

        internal Sequence() : base(Ease.Linear)
        {
        }

        internal override float Duration
        {
            get { return duration; }
        }

        // Start time of the last tween placed, where Join puts the next one.
        internal float LastStart
        {
            get { return lastStart; }
        }

        internal void Place(float start, Tween tween)
        {
            tween.nested = true;
            items.Add(new Item { start = start, tween = tween });
            lastStart = start;
            duration = Math.Max(duration, start + tween.Span);
        }

        internal void PlaceCallback(float at, TweenCallback callback)
        {
            items.Add(new Item { start = at, callback = callback });
            duration = Math.Max(duration, at);
        }

        internal void AddInterval(float interval)
        {
            duration += interval;
        }

        internal override bool RenderLoop(int loop, float pos, bool backward)
        {
            float t = duration > 0 ? pos / duration : 1;
            if (backward)
            {
                t = 1 - t;
            }
            float p = Math.Min(Math.Max(EaseCurves.Evaluate(ease, t, overshoot) * duration, 0), duration);
            if (loop != curLoop)
            {
                float loopEnd = loopType == LoopType.Yoyo && curLoop % 2 == 1 ? 0 : duration;
                if (!Traverse(curPos, loopEnd))
                {
                    return false;
                }
                curPos = loopEnd;
                if (loopType != LoopType.Yoyo)
                {
                    RewindItems();
                    curPos = Before;
                }
                curLoop = loop;
            }
            bool ok = Traverse(curPos, p);
            curPos = p;
            return ok;
        }

        // Moves the timeline from one position to another, showing the tweens whose time lies
        // between and calling the callbacks passed (forward only).
        private bool Traverse(float from, float to)
        {
            if (to >= from)
            {
                for (int i = 0; i < items.Count && !killed; i++)
                {
                    var item = items[i];
                    if (item.tween == null)
                    {
                        if (from < item.start && item.start <= to)
                        {
                            Fire(item.callback);
                        }
                    }
                    else if (item.start <= to && item.End > from)
                    {
                        if (!item.tween.RenderNested(Math.Min(to - item.start, item.tween.Span)))
                        {
                            return false;
                        }
                    }
                }
            }
            else
            {
                for (int i = items.Count - 1; i >= 0 && !killed; i--)
                {
                    var item = items[i];
                    if (item.tween != null && item.start < from && item.End >= to)
                    {
                        if (!item.tween.RenderNested(Math.Max(to - item.start, 0)))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        private void RewindItems()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                if (items[i].tween != null)
                {
                    items[i].tween.Rewind();
                }
            }
        }

        internal override void Rewind()
        {
            nestedComplete = false;
            RewindItems();
            curLoop = 0;
            curPos = Before;
        }

        internal override void Kill()
        {
            if (killed)
            {
                return;
            }
            foreach (var item in items)
            {
                if (item.tween != null)
                {
                    item.tween.Kill();
                }
            }
            base.Kill();
        }
    }
}

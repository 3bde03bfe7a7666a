// Stand-in for DOTween (DG.Tweening): the list of running tweens, stepped once a frame by the engine stand-in's loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenManager
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            EngineHost.Tick += Update;
        }

        internal static void Add(Tween tween)
        {
            tweens.Add(tween);
        }

        // Tweens made during this step (say in a callback) start on the next one.
        private static void Update(float deltaTime, float unscaledDeltaTime)
        {
            foreach (var tween in tweens.ToArray())
            {
                if (tween.killed || tween.nested)
                {
                    continue;
                }
                try
                {
                    tween.Advance(tween.isIndependentUpdate ? unscaledDeltaTime : deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    tween.Kill();
                }
            }
            tweens.RemoveAll(t => t.killed || t.nested);
        }
    }
}

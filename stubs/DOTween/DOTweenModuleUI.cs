// Stand-in for DOTween (DG.Tweening): the tween shortcuts on UI objects (Graphic, Image, Text, CanvasGroup, RectTransform).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.color.a;
                return (t, loop) =>
                {
                    Color c = target.color;
                    c.a = Tweener.Lerp(from, endValue, t, loop);
                    target.color = c;
                };
            });
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Color from = target.color;
                return (t, loop) => target.color = from + (endValue - from) * (t + loop);
            });
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.fillAmount;
                return (t, loop) => target.fillAmount = Tweener.Lerp(from, endValue, t, loop);
            });
        }

        // Types the new text over the old one, letter by letter.
        public static Tweener DOText(this Text target, string endValue, float duration)
        {
            // Unlike DOTween's DOText, which by default treats rich-text tags as whole units and
            // takes optional scramble settings, this stub has neither, so tag characters are typed
            // out one by one like letters.
            return new Tweener(target, duration, () =>
            {
                string from = target.text ?? "";
                return (t, loop) =>
                {
                    int n = (int)System.Math.Round(System.Math.Min(System.Math.Max(t, 0), 1) * endValue.Length);
                    target.text = endValue.Substring(0, n) + (from.Length > n ? from.Substring(n) : "");
                };
            });
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.alpha;
                return (t, loop) => target.alpha = Tweener.Lerp(from, endValue, t, loop);
            });
        }

        /// <summary>
        /// DOTween's DOAnchorPos also takes an optional snapping flag; this stub has none and never
        /// rounds the position.
        /// </summary>
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector2 from = target.anchoredPosition;
                return (t, loop) => target.anchoredPosition = from + (endValue - from) * (t + loop);
            });
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.anchoredPosition.x;
                return (t, loop) =>
                {
                    Vector2 p = target.anchoredPosition;
                    p.x = Tweener.Lerp(from, endValue, t, loop);
                    target.anchoredPosition = p;
                };
            });
        }

        // snapping: whole numbers only.
        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.anchoredPosition.y;
                return (t, loop) =>
                {
                    Vector2 p = target.anchoredPosition;
                    p.y = Tweener.Lerp(from, endValue, t, loop);
                    if (snapping)
                    {
                        p.y = (float)System.Math.Round(p.y);
                    }
                    target.anchoredPosition = p;
                };
            });
        }

        /// <summary>
        /// DOTween's DOSizeDelta also takes an optional snapping flag; this stub has none and never
        /// rounds the size.
        /// </summary>
        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector2 from = target.sizeDelta;
                return (t, loop) => target.sizeDelta = from + (endValue - from) * (t + loop);
            });
        }
    }
}

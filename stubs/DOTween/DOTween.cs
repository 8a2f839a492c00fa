// Stand-in for DOTween (DG.Tweening), plain: DOFade and DOAnchorPos move the value linearly from where it is at the
// call to the target over the duration, a step each frame (scaled time) on the engine's frames.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>Fades an Image's or Text's alpha.</summary>
        public static void DOFade(this Graphic target, float endValue, float duration)
        {
            if (target != null)
            {
                Fade(target, target.color.a, endValue, duration, a => target.color = WithAlpha(target.color, a));
            }
        }

        public static void DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            if (target != null)
            {
                Fade(target, target.color.a, endValue, duration, a => target.color = WithAlpha(target.color, a));
            }
        }

        static void Fade(UnityEngine.Object target, float start, float endValue, float duration, Action<float> apply)
        {
            Play(target, duration, t => apply(Mathf.Lerp(start, endValue, t)));
        }

        static Color WithAlpha(Color color, float alpha)
        {
            color.a = alpha;
            return color;
        }

        public static void DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            if (target == null)
            {
                return;
            }
            Vector2 start = target.anchoredPosition;
            Play(target, duration, t => target.anchoredPosition = start + (endValue - start) * t);
        }

        static void Play(UnityEngine.Object target, float duration, Action<float> apply)
        {
            Host.Run(Step(target, duration, apply), null);
        }

        static IEnumerator Step(UnityEngine.Object target, float duration, Action<float> apply)
        {
            float elapsed = 0f;
            do
            {
                yield return null;
                if (target == null)
                {
                    yield break;
                }
                elapsed += Time.deltaTime;
                apply(duration > 0f ? Mathf.Min(elapsed / duration, 1f) : 1f);
            }
            while (elapsed < duration);
        }
    }
}

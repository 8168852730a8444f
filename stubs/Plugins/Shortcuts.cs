// Replaces DOTween (DG.Tweening): the settings, Kill and the shortcut extension methods.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loopType = loopType; return t.SetLoops(loops); }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        /// <summary>Stops the tween where it is, without OnComplete. Null does nothing.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            // complete is ignored. DOTween's Kill(true) first jumps the tween to its end and calls
            // OnComplete; this stub always stops where it is.
            if (t == null || t.killed || t.done) return;
            t.killed = true;
            DOTween.Remove(t);
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener To(Func<float> get, Action<float> set, float end, float duration)
            => DOTween.To(() => new Vector3(get(), 0, 0), v => set(v.x), new Vector3(end, 0, 0), duration);

        static float Snap(float v, bool snapping) => snapping ? (float)Math.Round(v) : v;

        public static Tweener DOScale(this Transform t, Vector3 end, float duration)
            => DOTween.To(() => t.localScale, v => t.localScale = v, end, duration);

        public static Tweener DOScale(this Transform t, float end, float duration)
            => t.DOScale(new Vector3(end, end, end), duration);

        public static Tweener DOScaleX(this Transform t, float end, float duration)
            => To(() => t.localScale.x, x => t.localScale = new Vector3(x, t.localScale.y, t.localScale.z), end, duration);

        public static Tweener DOScaleY(this Transform t, float end, float duration)
            => To(() => t.localScale.y, y => t.localScale = new Vector3(t.localScale.x, y, t.localScale.z), end, duration);

        public static Tweener DOLocalMoveY(this Transform t, float end, float duration, bool snapping = false)
            => To(() => t.localPosition.y, y => t.localPosition = new Vector3(t.localPosition.x, Snap(y, snapping), t.localPosition.z), end, duration);

        /// <summary>Turns the local euler angles the short way round to end.</summary>
        public static Tweener DORotate(this Transform t, Vector3 end, float duration)
        {
            static float Near(float a, float b) => b + (((a - b) % 360 + 540) % 360 - 180);
            return DOTween.To(() =>
            {
                var e = t.localEulerAngles;
                return new Vector3(Near(e.x, end.x), Near(e.y, end.y), Near(e.z, end.z));
            }, v => t.localEulerAngles = v, end, duration);
        }

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 end, float duration, bool snapping = false)
            => DOTween.To(() => new Vector3(t.anchoredPosition.x, t.anchoredPosition.y, 0),
                v => t.anchoredPosition = new Vector2(Snap(v.x, snapping), Snap(v.y, snapping)), new Vector3(end.x, end.y, 0), duration);

        public static Tweener DOAnchorPosX(this RectTransform t, float end, float duration, bool snapping = false)
            => To(() => t.anchoredPosition.x, x => t.anchoredPosition = new Vector2(Snap(x, snapping), t.anchoredPosition.y), end, duration);

        public static Tweener DOAnchorPosY(this RectTransform t, float end, float duration, bool snapping = false)
            => To(() => t.anchoredPosition.y, y => t.anchoredPosition = new Vector2(t.anchoredPosition.x, Snap(y, snapping)), end, duration);

        public static Tweener DOFillAmount(this Image image, float end, float duration)
            => To(() => image.fillAmount, f => image.fillAmount = f, end, duration);

        public static Tweener DOFade(this Image image, float end, float duration)
            => To(() => image.color.a, a => image.color = new Color(image.color.r, image.color.g, image.color.b, a), end, duration);

        public static Tweener DOFade(this CanvasGroup group, float end, float duration)
            => To(() => group.alpha, a => group.alpha = a, end, duration);
    }
}

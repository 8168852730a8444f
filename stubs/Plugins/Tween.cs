// Replaces DOTween (DG.Tweening): the tween base, the value tweener, eases and loop types.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, OutQuad, InOutCubic }
    public enum LoopType { Restart, Yoyo }
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>A timeline that plays after its delay for duration * loops and then completes.</summary>
    public abstract class Tween
    {
        internal float duration, delay, elapsed;
        internal int loops = 1, loop;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onStart, onComplete;
        internal bool started, done, killed;

        protected Tween() { DOTween.Add(this); }

        internal float Full => loops < 0 ? float.PositiveInfinity : duration * loops;

        /// <summary>Renders time p after the start (delay excluded); true once the last loop has ended.</summary>
        internal bool Goto(float p)
        {
            if (!started) { started = true; Startup(); DOTween.Call(onStart); }
            bool end = p >= Full;
            int l; float t;
            if (end) { l = loops - 1; t = duration; }
            else if (duration <= 0) { l = 0; t = 0; }
            else { l = (int)(p / duration); t = l == 0 ? p : p - l * duration; }
            if (l != loop) { NewLoop(); loop = l; }
            bool back = loopType == LoopType.Yoyo && l % 2 == 1;
            Render(back ? duration - t : t);
            return end;
        }

        /// <summary>Advances a free-running tween by one frame; true when it is finished or killed.</summary>
        internal bool Tick(float dt)
        {
            if (killed) return true;
            elapsed += dt;
            if (elapsed < delay || !Goto(elapsed - delay)) return false;
            done = true;
            DOTween.Call(onComplete);
            return true;
        }

        internal virtual void Startup() { }
        internal virtual void NewLoop() { }
        internal abstract void Render(float t);
    }

    /// <summary>Moves a value from where it is when it starts to the end value.</summary>
    public class Tweener : Tween
    {
        readonly DOGetter<Vector3> get;
        readonly DOSetter<Vector3> set;
        readonly Vector3 end;
        Vector3 from;

        internal Tweener(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float time)
        {
            get = getter; set = setter; end = endValue; duration = time;
        }

        internal override void Startup() => from = get();

        internal override void Render(float t)
        {
            float k = duration > 0 ? Curve(ease, Math.Clamp(t / duration, 0f, 1f)) : 1f;
            set(new Vector3(from.x + (end.x - from.x) * k, from.y + (end.y - from.y) * k, from.z + (end.z - from.z) * k));
        }

        static float Curve(Ease e, float x) => e switch
        {
            Ease.Linear => x,
            Ease.InOutCubic => x < 0.5f ? 4 * x * x * x : 1 - (float)Math.Pow(2 - 2 * x, 3) / 2,
            _ => x * (2 - x),
        };
    }
}

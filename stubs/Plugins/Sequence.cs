// Replaces DOTween (DG.Tweening): Sequence, a timeline of appended and joined tweens.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    /// <summary>Drives its tweens alone: each starts (reads its start value) when the sequence reaches it.</summary>
    public class Sequence : Tween
    {
        readonly List<(float at, Tween t)> items = new List<(float, Tween)>();
        float last; // start of the last appended step, where Join places a tween

        internal Sequence() { }

        public Sequence Append(Tween t) => Add(t, duration);
        public Sequence Join(Tween t) => Add(t, last);

        public Sequence AppendInterval(float interval)
        {
            last = duration;
            duration += interval;
            return this;
        }

        Sequence Add(Tween t, float at)
        {
            DOTween.Remove(t);
            last = at;
            items.Add((at, t));
            duration = Math.Max(duration, at + t.delay + t.Full);
            return this;
        }

        internal override void Render(float t)
        {
            foreach (var (at, tw) in items)
            {
                float p = t - at - tw.delay;
                if (tw.done || tw.killed || p < 0) continue;
                if (tw.Goto(p)) { tw.done = true; DOTween.Call(tw.onComplete); }
            }
        }

        // Ends the loop that was playing, then rewinds every tween to its start.
        internal override void NewLoop()
        {
            Render(duration);
            for (int i = items.Count - 1; i >= 0; i--)
            {
                var tw = items[i].t;
                if (!tw.started || tw.killed) continue;
                tw.Goto(0);
                tw.done = false;
            }
        }
    }
}

// Replaces DOTween (DG.Tweening): the DOTween entry points and the list of playing tweens.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> active = new List<Tween>(), added = new List<Tween>();

        static DOTween() { StandIn.Player.Tick += Update; }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
            => new Tweener(getter, setter, endValue, duration);

        public static Sequence Sequence() => new Sequence();

        internal static void Add(Tween t) => added.Add(t);

        internal static void Remove(Tween t)
        {
            added.Remove(t);
            active.Remove(t);
        }

        // Runs once per frame: plays the tweens made before this frame, then queues the new ones.
        static void Update(float dt)
        {
            foreach (var t in active.ToArray())
            {
                bool end;
                try { end = t.Tick(dt); }
                catch (Exception e) { Debug.LogError(e); end = true; }
                if (end) active.Remove(t);
            }
            active.AddRange(added);
            added.Clear();
        }

        internal static void Call(TweenCallback callback)
        {
            try { callback?.Invoke(); }
            catch (Exception e) { Debug.LogError(e); }
        }
    }
}

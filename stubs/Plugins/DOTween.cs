// Stand-in for the DOTween plug-in (DG.Tweening), not the real thing: a small working replacement.
// Tweens advance once per engine frame (UnityEngine.Host.Frame) by Time.deltaTime, with DOTween's default
// ease (OutQuad), loops (Restart/Yoyo/Incremental), ids and auto-kill on completion; a tween whose target
// object was destroyed is killed. Only the members the game's scripts and the SWS stand-in call.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum LoopType { Restart, Yoyo, Incremental }

    [Flags]
    public enum AxisConstraint { None = 0, X = 2, Y = 4, Z = 8, W = 16 }

    public abstract class Tween
    {
        internal object id;
        internal UnityEngine.Object target;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal bool playing = true, started, killed;
        float elapsed;

        public float fullPosition
        {
            get { return killed ? 0f : elapsed; }
            set { if (!killed) Goto(value); }
        }

        public float Duration(bool includeLoops = true)
        {
            if (killed) return 0f;
            if (!includeLoops) return duration;
            return loops < 0 ? float.PositiveInfinity : duration * loops;
        }

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete) Goto(Duration(true));
            killed = true;
        }

        public void Pause() { playing = false; }
        public void Play() { playing = true; }

        internal void Rewind()
        {
            playing = false;
            if (!started) return;
            elapsed = 0f;
            Apply(0f, 0);
        }

        internal void Step(float dt)
        {
            if (killed) return;
            if ((object)target != null && target == null) { killed = true; return; }
            if (playing) Goto(elapsed + dt);
        }

        void Goto(float position)
        {
            if (!started) { started = true; Startup(); }
            float total = Duration(true);
            elapsed = Mathf.Clamp(position, 0f, total);
            bool complete = loops >= 0 && elapsed >= total;
            int loop = 0;
            float local = elapsed;
            if (duration <= 0f) { loop = Math.Max(loops - 1, 0); local = 0f; }
            else if (complete) { loop = loops - 1; local = duration; }
            else { loop = (int)(elapsed / duration); local = elapsed - loop * duration; }
            Apply(local, loop);
            if (complete) killed = true;
        }

        // Eased progress 0..1 of one loop, mirrored on the odd loops of a Yoyo.
        internal float Progress(float local, int loop)
        {
            float x = duration <= 0f ? 1f : Mathf.Clamp01(local / duration);
            if (loopType == LoopType.Yoyo && loop % 2 == 1) x = 1f - x;
            return Ease(x);
        }

        /// <summary>
        /// Every tween eases with OutQuad and no other ease can be chosen here, while in DOTween
        /// OutQuad is only the default that SetEase can change.
        /// </summary>
        internal virtual float Ease(float x) { return 1f - (1f - x) * (1f - x); }
        internal virtual void Startup() { }
        internal abstract void Apply(float local, int loop);
    }

    public abstract class Tweener : Tween { }

    sealed class ValueTweener<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly T end;
        T start;

        public ValueTweener(UnityEngine.Object target, Func<T> getter, Action<T> setter, T end, float duration, Func<T, T, float, T> lerp)
        {
            this.target = target; this.getter = getter; this.setter = setter; this.end = end; this.duration = duration; this.lerp = lerp;
        }

        internal override void Startup() { start = getter(); }

        internal override void Apply(float local, int loop)
        {
            float t = Progress(local, loop);
            if (loopType == LoopType.Incremental) t += loop;
            setter(lerp(start, end, t));
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween() { Host.Frame += Update; }

        internal static T Add<T>(T t) where T : Tween { tweens.Add(t); return t; }

        static void Update()
        {
            float dt = Time.deltaTime;
            foreach (Tween t in tweens.ToArray())
            {
                try { t.Step(dt); }
                catch (Exception e) { t.killed = true; Debug.LogError(e.ToString()); }
            }
            tweens.RemoveAll(t => t.killed);
        }

        /// <summary>
        /// includeDelay is ignored, since tweens in this stub have no delay; in DOTween it decides
        /// whether the rewind also covers the start delay.
        /// </summary>
        public static int Rewind(object id, bool includeDelay = true)
        {
            int n = 0;
            foreach (Tween t in tweens)
                if (!t.killed && Equals(t.id, id)) { t.Rewind(); n++; }
            return n;
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in tweens)
                if (!t.killed && (Equals(t.id, targetOrId) || Equals(t.target, targetOrId))) { t.Kill(complete); n++; }
            return n;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (!t.started) { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; }
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// snapping is ignored and the position is never rounded, unlike DOTween, where true snaps
        /// the tweened values to whole numbers.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(new ValueTweener<Vector3>(target, () => target.localPosition, v => target.localPosition = v, endValue, duration,
                (a, b, t) => a + (b - a) * t));
        }

        public static Tweener DOFade(this UnityEngine.UI.Image target, float endValue, float duration)
        {
            return DOTween.Add(new ValueTweener<float>(target, () => target.color.a,
                v => { Color c = target.color; c.a = v; target.color = c; }, endValue, duration, (a, b, t) => a + (b - a) * t));
        }
    }
}

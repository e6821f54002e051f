// Stand-in for DOTween (DG.Tweening): tweens and sequences that run on the engine loop's time.
// EngineLoop.Step calls DOTween.HostUpdate(scaledDt, unscaledDt) once a frame. A tween starts (captures its start
// value, raises OnStart) once its delay is over; tweens created during an update (e.g. inside OnComplete) are first
// advanced on a later frame. A tween whose target object has been destroyed is killed. Default ease OutQuad
// (sequences: Linear); loops restart; -1 loops forever.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    /// <summary>
    /// Only five easing curves exist here, while the library's enum holds many more, so the numeric
    /// values of Ease do not line up with it.
    /// </summary>
    public enum Ease { Linear, InSine, OutSine, InOutSine, OutQuad }
    public enum PathType { CatmullRom }
    public enum PathMode { Full3D }
    public enum RotateMode { Fast }

    public static class DOTween
    {
        static readonly List<Tween> active = new List<Tween>();
        static List<Action> posted = new List<Action>();

        public static Sequence Sequence() { return Add(new Sequence()); }

        public static Tweener To(DOGetter<long> getter, DOSetter<long> setter, long endValue, float duration)
        {
            long s = 0;
            return Add(new Tweener(null, duration, () => s = getter(), k => setter(s + (long)Math.Round((endValue - s) * (double)k))));
        }

        /// <summary>
        /// Compares only against each tween's target. The library's Kill also matches ids set with
        /// SetId, which this stub lacks, and it returns the number of tweens killed, where this
        /// returns nothing.
        /// </summary>
        public static void Kill(object targetOrId)
        {
            foreach (Tween t in active.ToArray())
                if (!t.killed && t.target != null && Equals(t.target, targetOrId)) t.Kill();
        }

        public static void KillAll()
        {
            foreach (Tween t in active.ToArray()) t.Kill();
            active.Clear();
            posted.Clear();
        }

        /// <summary>Host: one frame of tween time (called by EngineLoop.Step).</summary>
        public static void HostUpdate(float dt, float unscaledDt)
        {
            List<Action> run = posted;
            posted = new List<Action>();
            foreach (Action a in run) a();
            foreach (Tween t in active.ToArray())
                if (!t.killed && t.parent == null) t.Update(t.unscaled ? unscaledDt : dt);
            active.RemoveAll(t => t.killed || t.parent != null);
        }

        // Runs an action at the start of the next HostUpdate (used by the ads stand-in for its SDK callbacks).
        internal static void NextFrame(Action a) { posted.Add(a); }

        internal static T Add<T>(T t) where T : Tween { active.Add(t); return t; }
    }

    public abstract class Tween
    {
        internal object target;
        internal Sequence parent;
        internal float duration, delay, pos;
        internal int loops = 1, doneLoops;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal bool unscaled, playing = true, started, killed;
        internal TweenCallback onStart, onUpdate, onComplete;

        internal abstract void Startup();
        internal abstract void Goto(float p);
        internal virtual void Restarted() { }

        internal float Eval(float t)
        {
            if (curve != null) return curve.Evaluate(t);
            switch (ease)
            {
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.OutQuad: return t * (2f - t);
                default: return t;
            }
        }

        internal bool TargetGone()
        {
            UnityEngine.Object o = target as UnityEngine.Object;
            return !ReferenceEquals(o, null) && o == null;
        }

        internal virtual float Span { get { return delay + duration * Math.Max(1, loops); } }

        internal void Update(float dt)
        {
            if (killed || !playing) return;
            if (TargetGone()) { killed = true; return; }
            pos += dt;
            if (pos < delay) return;
            if (!started) { started = true; Startup(); if (onStart != null) onStart(); if (killed) return; }
            float p = pos - delay;
            while (duration > 0 && p >= duration && (loops < 0 || doneLoops + 1 < loops))
            {
                Goto(duration); p -= duration; pos -= duration; doneLoops++; Restarted();
            }
            bool done = loops >= 0 && p >= duration;
            Goto(done ? duration : p);
            if (onUpdate != null) onUpdate();
            if (done) { killed = true; if (onComplete != null) onComplete(); }
        }

        /// <summary>
        /// Takes no complete flag, so a tween killed here never jumps to its end or raises
        /// OnComplete. The library's Kill with complete set to true does both.
        /// </summary>
        public void Kill()
        {
            if (killed) return;
            killed = true;
            KillChildren();
        }

        internal virtual void KillChildren() { }

        /// <summary>
        /// The library's Play and Pause are extension methods that return the tween for chaining,
        /// while these return nothing.
        /// </summary>
        public void Play() { playing = true; }
        public void Pause() { playing = false; }
    }

    public class Tweener : Tween
    {
        readonly Action startup;
        readonly Action<float> apply;

        internal Tweener(object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target; this.duration = duration; this.startup = startup; this.apply = apply;
        }

        internal override void Startup() { if (startup != null) startup(); }
        internal override void Goto(float p) { apply(Eval(duration > 0 ? p / duration : 1f)); }
    }

    public class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();
        readonly List<float> starts = new List<float>();
        readonly List<bool> done = new List<bool>();

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t)
        {
            t.parent = this;
            items.Add(t); starts.Add(duration); done.Add(false);
            duration += t.Span;
            return this;
        }

        internal override void Startup() { }

        internal override void Restarted() { for (int i = 0; i < done.Count; i++) done[i] = false; }

        internal override void Goto(float p)
        {
            foreach (Tween t in items) if (t.TargetGone()) { killed = true; return; }
            float sp = duration > 0 ? Eval(p / duration) * duration : p;
            for (int i = 0; i < items.Count && !killed; i++)
            {
                Tween t = items[i];
                if (sp < starts[i] || done[i]) continue;
                float local = Math.Min(sp - starts[i], t.Span) - t.delay;
                if (local < 0) continue;
                if (!t.started) { t.started = true; t.Startup(); if (t.onStart != null) t.onStart(); }
                bool end = local >= t.Span - t.delay;
                t.Goto(end || t.duration <= 0 ? t.duration : local % t.duration);
                if (t.onUpdate != null) t.onUpdate();
                if (end) { done[i] = true; if (t.onComplete != null) t.onComplete(); }
            }
        }

        internal override void KillChildren() { foreach (Tween t in items) t.killed = true; }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; t.curve = null; return t; }
        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween { t.curve = curve; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T OnStart<T>(this T t, TweenCallback a) where T : Tween { t.onStart = a; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback a) where T : Tween { t.onUpdate = a; return t; }
        public static T OnComplete<T>(this T t, TweenCallback a) where T : Tween { t.onComplete = a; return t; }
    }
}

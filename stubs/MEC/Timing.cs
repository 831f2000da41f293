// Stand-in for More Effective Coroutines (MEC): Timing runs IEnumerator<float> coroutines on the Engine loop.
// A yielded float is the segment's local time to resume at: float.NegativeInfinity = next frame,
// float.NaN = wait set by WaitUntilDone/WaitUntilTrue/WaitUntilFalse.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandIn;

namespace MEC
{
    public enum Segment { Update, FixedUpdate, LateUpdate, SlowUpdate, RealtimeUpdate, EndOfFrame }

    public enum SingletonBehavior { Abort, Overwrite, Wait, Delay, KillOthers }

    public struct CoroutineHandle
    {
        internal readonly int id;
        internal CoroutineHandle(int id) { this.id = id; }
        public bool IsRunning => Timing.Find(this) != null;
        public bool IsAliveAndPaused => Timing.Find(this)?.Paused == true;
    }

    public static class Timing
    {
        internal class Routine
        {
            public CoroutineHandle Handle;
            public IEnumerator<float> Work;
            public Segment Segment;
            public GameObject Owner;
            public bool HasOwner, Paused, Killed;
            public string Tag;
            public float ResumeAt = float.NegativeInfinity;
            public Func<bool> WaitWhile;
            public int LastTick = -1;
        }

        const float slowUpdateInterval = 1 / 7f;
        static readonly List<Routine> routines = new List<Routine>();
        static int nextId = 1;
        static Func<bool> pendingWait;
        static float slowTime, slowDelta, lastSlowRun = float.NegativeInfinity, fixedTime;
        static int fixedSteps;
        static Segment current = Segment.Update;
        static bool inSegment;

        static Timing()
        {
            Engine.AfterFixedUpdate += () => { fixedTime += Time.fixedDeltaTime; fixedSteps++; Run(Segment.FixedUpdate); };
            Engine.AfterUpdate += () =>
            {
                Run(Segment.Update);
                Run(Segment.RealtimeUpdate);
                if (Time.unscaledTime - lastSlowRun >= slowUpdateInterval)
                {
                    slowDelta = lastSlowRun < 0 ? Time.unscaledDeltaTime : Time.unscaledTime - lastSlowRun;
                    slowTime = lastSlowRun = Time.unscaledTime;
                    Run(Segment.SlowUpdate);
                }
            };
            Engine.AfterLateUpdate += () => Run(Segment.LateUpdate);
            Engine.EndOfFrame += () => Run(Segment.EndOfFrame);
            Engine.ResetHooks += () => { routines.Clear(); pendingWait = null; slowTime = fixedTime = 0; lastSlowRun = float.NegativeInfinity; };
        }

        /// <summary>The time of the segment that runs now (Update's when none does).</summary>
        public static float LocalTime => TimeOf(inSegment ? current : Segment.Update);
        public static float DeltaTime
        {
            get
            {
                switch (inSegment ? current : Segment.Update)
                {
                    case Segment.FixedUpdate: return Time.fixedDeltaTime;
                    case Segment.SlowUpdate: return slowDelta;
                    case Segment.RealtimeUpdate: return Time.unscaledDeltaTime;
                    default: return Time.deltaTime;
                }
            }
        }

        static float TimeOf(Segment s)
        {
            switch (s)
            {
                case Segment.FixedUpdate: return fixedTime;
                case Segment.SlowUpdate: return slowTime;
                case Segment.RealtimeUpdate: return Time.unscaledTime;
                default: return Time.time;
            }
        }

        public static float WaitForOneFrame => float.NegativeInfinity;
        public static float WaitForSeconds(float waitTime) => LocalTime + waitTime;

        public static float WaitUntilDone(CoroutineHandle otherCoroutine)
        {
            pendingWait = () => otherCoroutine.IsRunning;
            return float.NaN;
        }
        public static float WaitUntilTrue(Func<bool> evaluatorFunc)
        {
            pendingWait = () => !evaluatorFunc();
            return float.NaN;
        }
        public static float WaitUntilFalse(Func<bool> evaluatorFunc)
        {
            pendingWait = evaluatorFunc;
            return float.NaN;
        }

        // ---------- starting ----------
        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine) => Start(coroutine, Segment.Update, null, false, null, null);
        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine, Segment segment) => Start(coroutine, segment, null, false, null, null);
        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine, GameObject gameObj) => Start(coroutine, Segment.Update, gameObj, true, null, null);
        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine, Segment segment, GameObject gameObj) => Start(coroutine, segment, gameObj, true, null, null);

        public static CoroutineHandle RunCoroutineSingleton(IEnumerator<float> coroutine, CoroutineHandle handle, SingletonBehavior behaviorOnCollision = SingletonBehavior.Overwrite)
            => RunCoroutineSingleton(coroutine, handle, Segment.Update, behaviorOnCollision);

        public static CoroutineHandle RunCoroutineSingleton(IEnumerator<float> coroutine, CoroutineHandle handle, Segment segment, SingletonBehavior behaviorOnCollision)
        {
            var old = Find(handle);
            return Singleton(coroutine, segment, null, old == null ? new Routine[0] : new[] { old }, behaviorOnCollision);
        }

        /// <summary>One coroutine at a time for a tag.</summary>
        public static CoroutineHandle RunCoroutineSingleton(IEnumerator<float> coroutine, Segment segment, string tag, SingletonBehavior behaviorOnCollision)
            => Singleton(coroutine, segment, tag, routines.Where(r => !r.Killed && r.Tag == tag).ToArray(), behaviorOnCollision);

        static CoroutineHandle Singleton(IEnumerator<float> coroutine, Segment segment, string tag, Routine[] others, SingletonBehavior behavior)
        {
            if (others.Length == 0) return Start(coroutine, segment, null, false, tag, null);
            switch (behavior)
            {
                case SingletonBehavior.Abort:
                    return others[0].Handle;
                case SingletonBehavior.Wait:
                    return Start(coroutine, segment, null, false, tag, () => others.Any(o => !o.Killed));
                default: // Overwrite, Delay (the new one ends later), KillOthers
                    foreach (var o in others) o.Killed = true;
                    return Start(coroutine, segment, null, false, tag, null);
            }
        }

        static CoroutineHandle Start(IEnumerator<float> work, Segment segment, GameObject owner, bool hasOwner, string tag, Func<bool> waitFirst)
        {
            if (work == null) return default;
            var r = new Routine { Handle = new CoroutineHandle(nextId++), Work = work, Segment = segment, Owner = owner, HasOwner = hasOwner, Tag = tag, WaitWhile = waitFirst };
            routines.Add(r);
            // MEC runs a new coroutine's first step at once (but an end-of-frame one at the frame's end)
            if (waitFirst == null && segment != Segment.EndOfFrame) Step(r);
            return r.Handle;
        }

        // ---------- stopping, pausing ----------
        internal static Routine Find(CoroutineHandle handle)
            => handle.id == 0 ? null : routines.FirstOrDefault(r => r.Handle.id == handle.id && !r.Killed);

        public static int KillCoroutines(params CoroutineHandle[] handles) => Each(handles, r => r.Killed = true);
        public static int KillCoroutines(CoroutineHandle handle) => Each(new[] { handle }, r => r.Killed = true);
        public static int KillCoroutines(GameObject gameObj)
        {
            var mine = routines.Where(r => !r.Killed && r.HasOwner && ReferenceEquals(r.Owner, gameObj)).ToList();
            foreach (var r in mine) r.Killed = true;
            return mine.Count;
        }
        public static int PauseCoroutines(CoroutineHandle handle) => Each(new[] { handle }, r => r.Paused = true);
        public static int ResumeCoroutines(CoroutineHandle handle) => Each(new[] { handle }, r => r.Paused = false);

        static int Each(CoroutineHandle[] handles, Action<Routine> act)
        {
            int n = 0;
            foreach (var h in handles)
            {
                var r = Find(h);
                if (r != null) { act(r); n++; }
            }
            return n;
        }

        // ---------- running ----------
        static void Run(Segment segment)
        {
            foreach (var r in routines.Where(r => r.Segment == segment).ToList())
                if (!r.Killed && !r.Paused) Step(r);
            routines.RemoveAll(r => r.Killed);
        }

        static void Step(Routine r)
        {
            if (r.HasOwner && r.Owner == null) { r.Killed = true; return; } // its GameObject was destroyed
            if (r.WaitWhile != null)
            {
                if (r.WaitWhile()) return;
                r.WaitWhile = null;
            }
            // a coroutine steps once a frame (once a fixed step in FixedUpdate)
            int tick = r.Segment == Segment.FixedUpdate ? fixedSteps : Time.frameCount;
            if (r.LastTick == tick || TimeOf(r.Segment) < r.ResumeAt) return;
            r.LastTick = tick;
            var (wasIn, was, wasWait) = (inSegment, current, pendingWait);
            inSegment = true; current = r.Segment;
            pendingWait = null;
            try
            {
                if (!r.Work.MoveNext()) { r.Killed = true; return; }
                float next = r.Work.Current;
                if (float.IsNaN(next)) { r.WaitWhile = pendingWait; r.ResumeAt = float.NegativeInfinity; }
                else r.ResumeAt = next;
            }
            catch (Exception e)
            {
                r.Killed = true;
                Debug.LogException(e);
            }
            finally
            {
                (inSegment, current, pendingWait) = (wasIn, was, wasWait);
            }
        }
    }
}

// Stand-in for Cysharp UniTask as the client calls it: UniTask, UniTask<T>, UniTaskVoid with their
// async method builders, Forget, and the frame waits (Yield, NextFrame, DelayFrame, Delay,
// WaitForSeconds, WaitUntil). Waits are checked once a frame on the frame loop (EngineLoop.OnFrame),
// so continuations run there, on the main thread; Delay counts game time frame by frame.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    public enum PlayerLoopTiming { Update }

    public class UnityWebRequestException : Exception
    {
        /// <summary>
        /// This stub builds the exception from a message, whereas Cysharp's is built from the
        /// failed UnityWebRequest and carries its error and response code.
        /// </summary>
        public UnityWebRequestException(string message) : base(message) { }
    }

    // The promise behind a pending task: its outcome and the continuations waiting for it.
    internal class Src
    {
        internal bool done;
        internal Exception error;
        internal Action run;
        Action _then;

        /// <summary>
        /// Every continuation is kept, so a stub task can be awaited any number of times, whereas a
        /// Cysharp UniTask may be awaited only once unless it is preserved.
        /// </summary>
        internal void On(Action a) { if (done) a(); else _then += a; }
        internal void Set(Exception e)
        {
            if (done) return;
            error = e; done = true;
            var a = _then; _then = null;
            a?.Invoke();
        }
        internal void Check() { if (error != null) ExceptionDispatchInfo.Capture(error).Throw(); }
        // What the engine does with an unobserved failure: logs it (cancellation is not a failure).
        internal void Log() { if (error != null && !(error is OperationCanceledException)) Debug.LogException(error); }
        internal void Await<TA, TSM>(ref TA a, ref TSM sm) where TA : INotifyCompletion where TSM : IAsyncStateMachine
        {
            // Boxed once; the box shares this promise, so later awaits reuse the same MoveNext.
            if (run == null) { IAsyncStateMachine box = sm; run = box.MoveNext; }
            a.OnCompleted(run);
        }
    }

    internal class Src<T> : Src
    {
        internal T value;
        internal T Result { get { Check(); return value; } }
    }

    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder))]
    public readonly struct UniTask
    {
        readonly Src _s;
        internal UniTask(Src s) { _s = s; }
        public Awaiter GetAwaiter() => new Awaiter(_s);
        public void Forget() { var s = _s; s?.On(s.Log); }

        public static UniTask CompletedTask => default;
        public static UniTask<T> FromResult<T>(T value) => new UniTask<T>(value);

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            readonly Src _s;
            internal Awaiter(Src s) { _s = s; }
            public bool IsCompleted => _s == null || _s.done;
            public void GetResult() => _s?.Check();
            public void OnCompleted(Action a) { if (_s == null) a(); else _s.On(a); }
            public void UnsafeOnCompleted(Action a) => OnCompleted(a);
        }

        // Frame waits: each is a check run once a frame until it says done.
        static readonly List<Func<bool>> _waits = new List<Func<bool>>();
        static UniTask() => EngineLoop.OnFrame += Tick;

        static void Tick()
        {
            Func<bool>[] now;
            lock (_waits) { now = _waits.ToArray(); _waits.Clear(); }
            foreach (var w in now)
            {
                bool done;
                try { done = w(); } catch (Exception e) { Debug.LogException(e); done = true; }
                if (!done) lock (_waits) _waits.Add(w);
            }
        }

        static UniTask Wait(Func<bool> done, CancellationToken ct = default)
        {
            var s = new Src();
            Func<bool> check = () =>
            {
                if (ct.IsCancellationRequested) s.Set(new OperationCanceledException(ct));
                else
                {
                    try { if (!done()) return false; } catch (Exception e) { s.Set(e); return true; }
                    s.Set(null);
                }
                return true;
            };
            lock (_waits) _waits.Add(check);
            return new UniTask(s);
        }

        // Resumes on a later frame than the one it was called in.
        public static UniTask DelayFrame(int delayFrameCount)
        {
            int until = Time.frameCount + Math.Max(1, delayFrameCount);
            return Wait(() => Time.frameCount >= until);
        }
        public static UniTask Yield() => DelayFrame(1);
        public static UniTask Yield(PlayerLoopTiming timing, CancellationToken cancellationToken)
        {
            int until = Time.frameCount + 1;
            return Wait(() => Time.frameCount >= until, cancellationToken);
        }
        public static UniTask NextFrame() => DelayFrame(1);

        // Counts the frames' delta time from the next frame on.
        static UniTask Timer(double seconds, bool unscaled, CancellationToken ct)
        {
            int from = Time.frameCount;
            double elapsed = 0;
            return Wait(() =>
            {
                if (Time.frameCount > from) elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                return elapsed + 1e-6 >= seconds; // slack for float steps
            }, ct);
        }
        /// <summary>
        /// This stub takes no loop timing or cancellation token, whereas Cysharp's Delay accepts
        /// both; in both, scaled frame time is counted unless ignoreTimeScale is set.
        /// </summary>
        public static UniTask Delay(int millisecondsDelay, bool ignoreTimeScale = false) =>
            Timer(millisecondsDelay / 1000.0, ignoreTimeScale, default);
        public static UniTask WaitForSeconds(float duration, bool ignoreTimeScale = false,
            PlayerLoopTiming delayTiming = PlayerLoopTiming.Update, CancellationToken cancellationToken = default) =>
            Timer(duration, ignoreTimeScale, cancellationToken);
        public static UniTask WaitUntil(Func<bool> predicate) => Wait(predicate);
    }

    [AsyncMethodBuilder(typeof(AsyncUniTaskMethodBuilder<>))]
    public readonly struct UniTask<T>
    {
        readonly Src<T> _s;
        readonly T _v;
        internal UniTask(Src<T> s) { _s = s; _v = default; }
        public UniTask(T result) { _s = null; _v = result; }
        public Awaiter GetAwaiter() => new Awaiter(this);
        public void Forget() { var s = _s; s?.On(s.Log); }

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            readonly UniTask<T> _t;
            internal Awaiter(UniTask<T> t) { _t = t; }
            public bool IsCompleted => _t._s == null || _t._s.done;
            public T GetResult() => _t._s == null ? _t._v : _t._s.Result;
            public void OnCompleted(Action a) { if (_t._s == null) a(); else _t._s.On(a); }
            public void UnsafeOnCompleted(Action a) => OnCompleted(a);
        }
    }

    [AsyncMethodBuilder(typeof(AsyncUniTaskVoidMethodBuilder))]
    public readonly struct UniTaskVoid
    {
        public void Forget() { }
    }

    public struct AsyncUniTaskMethodBuilder
    {
        Src _s;
        Src S => _s ??= new Src();
        public static AsyncUniTaskMethodBuilder Create() => default;
        public UniTask Task => new UniTask(S);
        public void Start<TSM>(ref TSM sm) where TSM : IAsyncStateMachine => sm.MoveNext();
        public void SetStateMachine(IAsyncStateMachine sm) { }
        public void SetResult() => S.Set(null);
        public void SetException(Exception e) => S.Set(e);
        public void AwaitOnCompleted<TA, TSM>(ref TA a, ref TSM sm) where TA : INotifyCompletion where TSM : IAsyncStateMachine => S.Await(ref a, ref sm);
        public void AwaitUnsafeOnCompleted<TA, TSM>(ref TA a, ref TSM sm) where TA : ICriticalNotifyCompletion where TSM : IAsyncStateMachine => S.Await(ref a, ref sm);
    }

    public struct AsyncUniTaskMethodBuilder<T>
    {
        Src<T> _s;
        Src<T> S => _s ??= new Src<T>();
        public static AsyncUniTaskMethodBuilder<T> Create() => default;
        public UniTask<T> Task => new UniTask<T>(S);
        public void Start<TSM>(ref TSM sm) where TSM : IAsyncStateMachine => sm.MoveNext();
        public void SetStateMachine(IAsyncStateMachine sm) { }
        public void SetResult(T result) { S.value = result; S.Set(null); }
        public void SetException(Exception e) => S.Set(e);
        public void AwaitOnCompleted<TA, TSM>(ref TA a, ref TSM sm) where TA : INotifyCompletion where TSM : IAsyncStateMachine => S.Await(ref a, ref sm);
        public void AwaitUnsafeOnCompleted<TA, TSM>(ref TA a, ref TSM sm) where TA : ICriticalNotifyCompletion where TSM : IAsyncStateMachine => S.Await(ref a, ref sm);
    }

    // Fire and forget: a failure is logged, as the engine reports unobserved exceptions.
    public struct AsyncUniTaskVoidMethodBuilder
    {
        Src _s;
        Src S => _s ??= new Src();
        public static AsyncUniTaskVoidMethodBuilder Create() => default;
        public UniTaskVoid Task => default;
        public void Start<TSM>(ref TSM sm) where TSM : IAsyncStateMachine => sm.MoveNext();
        public void SetStateMachine(IAsyncStateMachine sm) { }
        public void SetResult() { }
        public void SetException(Exception e) { S.Set(e); S.Log(); }
        public void AwaitOnCompleted<TA, TSM>(ref TA a, ref TSM sm) where TA : INotifyCompletion where TSM : IAsyncStateMachine => S.Await(ref a, ref sm);
        public void AwaitUnsafeOnCompleted<TA, TSM>(ref TA a, ref TSM sm) where TA : ICriticalNotifyCompletion where TSM : IAsyncStateMachine => S.Await(ref a, ref sm);
    }
}

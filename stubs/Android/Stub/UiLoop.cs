// Part of the Android stand-in (no Android counterpart): the UI thread's message loop. Posted work runs
// in order on one thread; background work is counted so the host can wait until the app is idle.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace AndroidStub
{
    public static class UiLoop
    {
        static BlockingCollection<Action> queue = new BlockingCollection<Action>();
        static Thread thread;
        static int busy;            // queued UI actions + running background work + running UI action
        static readonly object idleLock = new object();
        static readonly List<Timer> timers = new List<Timer>();

        /// <summary>Errors thrown by UI actions and background work, drained by the host's printer.</summary>
        public static readonly ConcurrentQueue<Exception> Errors = new ConcurrentQueue<Exception>();

        public static bool IsUiThread => thread != null && Thread.CurrentThread == thread;
        public static bool Running => thread != null;

        /// <summary>Starts the UI thread (with a SynchronizationContext that posts to it, as Xamarin installs).</summary>
        public static void Start()
        {
            if (thread != null) return;
            var q = queue = new BlockingCollection<Action>();
            thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new UiSyncContext());
                foreach (var a in q.GetConsumingEnumerable())
                {
                    try { a(); }
                    catch (Exception e) { Errors.Enqueue(e is AggregateException ag && ag.InnerExceptions.Count == 1 ? ag.InnerException : e); }
                    finally { Done(); }
                }
            }) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public static void Stop()
        {
            var t = thread;
            lock (timers) { foreach (var tm in timers) tm.Dispose(); timers.Clear(); }
            queue.CompleteAdding();
            if (t != null && t != Thread.CurrentThread) t.Join(2000);
            thread = null;
            busy = 0;
            queue = new BlockingCollection<Action>();
            while (Errors.TryDequeue(out _)) { }
        }

        static void Done() { lock (idleLock) { busy--; Monitor.PulseAll(idleLock); } }
        static void Begin() { lock (idleLock) busy++; }

        public static void Post(Action action)
        {
            if (thread == null) { action(); return; }  // no loop (a plain library call): run at once
            Begin();
            try { queue.Add(action); } catch (InvalidOperationException) { Done(); }
        }

        /// <summary>Runs now when on the UI thread, else posts.</summary>
        public static void RunOnUi(Action action) { if (thread == null || IsUiThread) action(); else Post(action); }

        public static void PostDelayed(Action action, long delayMillis)
        {
            if (delayMillis <= 0) { Post(action); return; }
            Timer t = null;
            t = new Timer(_ => { lock (timers) timers.Remove(t); t.Dispose(); Post(action); });
            lock (timers) timers.Add(t);
            t.Change(delayMillis, Timeout.Infinite);
        }

        /// <summary>Runs work on a worker thread, counted as busy until it ends.</summary>
        public static void StartWork(Action work)
        {
            Begin();
            var t = new Thread(() =>
            {
                try { work(); }
                catch (Exception e) { Errors.Enqueue(e); }
                finally { Done(); }
            }) { IsBackground = true, Name = "worker" };
            t.Start();
        }

        /// <summary>Runs a function on the UI thread and returns its result (rethrowing its error).</summary>
        public static T Invoke<T>(Func<T> f)
        {
            if (thread == null || IsUiThread) return f();
            T result = default; Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() => { try { result = f(); } catch (Exception e) { error = e; } finally { done.Set(); } });
                done.Wait();
            }
            if (error != null) throw new AggregateException(error);
            return result;
        }

        public static void Invoke(Action a) => Invoke<object>(() => { a(); return null; });

        /// <summary>Waits until no UI action is queued or running and no background work runs; false on timeout.</summary>
        public static bool WaitIdle(int timeoutMs)
        {
            var end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            lock (idleLock)
            {
                while (busy > 0)
                {
                    var left = end - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero) return false;
                    Monitor.Wait(idleLock, left);
                }
            }
            return true;
        }

        sealed class UiSyncContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => UiLoop.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));
            public override SynchronizationContext CreateCopy() => this;
        }
    }
}

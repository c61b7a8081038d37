// Console platform (stand-in for the phone's platform): the single UI thread with its dispatcher
// loop, the SynchronizationContext that brings awaits back to it, and the idle check the screen
// waits for before it prints.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;

namespace ConsolePlatform
{
    public class UiThread
    {
        private readonly BlockingCollection<(Action Work, bool Background)> _queue = new BlockingCollection<(Action, bool)>();
        private readonly Thread _thread;
        private readonly Stopwatch _clock = Stopwatch.StartNew();
        private int _queued;
        private int _operations;
        private int _shortTimers;
        private long _lastActivity;

        public UiThread()
        {
            _thread = new Thread(Loop) { IsBackground = true, Name = "UI" };
            _thread.Start();
        }

        public bool IsCurrent => Thread.CurrentThread == _thread;

        /// <summary>Unhandled exceptions of work run on the UI thread, reported by the screen.</summary>
        public event Action<Exception> Error;

        public void Post(Action work, bool background = false)
        {
            if (!background)
            {
                Interlocked.Increment(ref _queued);
                Touch();
            }
            _queue.Add((work, background));
        }

        /// <summary>Runs the work on the UI thread and waits for it.</summary>
        public T Invoke<T>(Func<T> work)
        {
            if (IsCurrent) return work();
            T result = default(T);
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try { result = work(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null) throw new AggregateException(error);
            return result;
        }

        public void Invoke(Action work) => Invoke(() => { work(); return true; });

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            // A short timer counts as pending work until it first fires; a repeating one after that
            // runs in the background.
            var shortTimer = interval <= TimeSpan.FromSeconds(2);
            if (shortTimer) Interlocked.Increment(ref _shortTimers);
            var first = true;
            Timer timer = null;
            timer = new Timer(_ => Post(() =>
            {
                bool again;
                try { again = callback(); }
                finally
                {
                    if (first && shortTimer) Interlocked.Decrement(ref _shortTimers);
                    first = false;
                }
                if (again) timer.Change(interval, Timeout.InfiniteTimeSpan);
                else timer.Dispose();
            }, background: !first), null, interval, Timeout.InfiniteTimeSpan);
        }

        /// <summary>Work the app started and has not finished: async void calls, and web requests in flight.</summary>
        internal void OperationStarted() { Interlocked.Increment(ref _operations); Touch(); }
        internal void OperationCompleted() { Interlocked.Decrement(ref _operations); Touch(); }

        private void Touch() => Interlocked.Exchange(ref _lastActivity, _clock.ElapsedMilliseconds);

        /// <summary>
        /// Waits until no work is queued, no short timer is pending and nothing has happened for a
        /// quiet spell. Async void work still running (a request, a delay) keeps it waiting up to
        /// <paramref name="stall"/> of silence, unless <paramref name="waitingForUser"/> says the
        /// work awaits an answer on screen.
        /// </summary>
        public void WaitIdle(Func<bool> waitingForUser, int quietMs = 80, int stall = 4000, int max = 30000)
        {
            var start = _clock.ElapsedMilliseconds;
            while (true)
            {
                Thread.Sleep(10);
                var now = _clock.ElapsedMilliseconds;
                var silent = now - Interlocked.Read(ref _lastActivity);
                if (now - start > max) return;
                if (Volatile.Read(ref _queued) > 0 || silent < quietMs) continue;
                var busy = Volatile.Read(ref _operations) > 0 || Volatile.Read(ref _shortTimers) > 0;
                if (!busy || silent > stall) return;
                if (silent > quietMs * 2 && Ask(waitingForUser)) return;
            }
        }

        /// <summary>Asks on the UI thread as background work, so asking is no activity of the app that restarts the quiet time.</summary>
        private bool Ask(Func<bool> question)
        {
            var answer = false;
            using (var done = new ManualResetEventSlim())
            {
                Post(() => { try { answer = question(); } finally { done.Set(); } }, background: true);
                done.Wait();
            }
            return answer;
        }

        private void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new UiSynchronizationContext(this));
            foreach (var item in _queue.GetConsumingEnumerable())
            {
                try { item.Work(); }
                catch (Exception e) { Error?.Invoke(e); }
                finally
                {
                    if (!item.Background)
                    {
                        Touch();
                        Interlocked.Decrement(ref _queued);
                    }
                }
            }
        }
    }

    internal class UiSynchronizationContext : SynchronizationContext
    {
        private readonly UiThread _ui;

        public UiSynchronizationContext(UiThread ui) { _ui = ui; }

        public override void Post(SendOrPostCallback d, object state) => _ui.Post(() => d(state));

        public override void Send(SendOrPostCallback d, object state) => _ui.Invoke(() => d(state));

        public override void OperationStarted() => _ui.OperationStarted();

        public override void OperationCompleted() => _ui.OperationCompleted();

        public override SynchronizationContext CreateCopy() => this;
    }
}

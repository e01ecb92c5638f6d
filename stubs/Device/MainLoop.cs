// Device stand-in: the phone's main thread, one thread pumping a queue, and MAUI's dispatcher on it.
using System.Collections.Concurrent;
using System.Globalization;
using System.Runtime.ExceptionServices;
using Microsoft.Maui.Dispatching;

namespace Device
{
    sealed class MainLoop : SynchronizationContext, IDisposable, IDispatcher, IDispatcherProvider
    {
        readonly BlockingCollection<(SendOrPostCallback Call, object State)> queue = new();
        readonly Thread thread;

        public MainLoop(CultureInfo culture, Action<Exception> crashed)
        {
            thread = new Thread(() =>
            {
                CultureInfo.CurrentCulture = culture;
                CultureInfo.CurrentUICulture = culture;
                SetSynchronizationContext(this);
                foreach (var (call, state) in queue.GetConsumingEnumerable())
                {
                    // An exception escaping to the loop would end the app on a phone; here it is
                    // printed and the loop goes on, so the rest of the run can be seen.
                    try { call(state); }
                    catch (Exception e) { crashed(e); }
                }
            }) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public bool IsMainThread => Thread.CurrentThread == thread;

        public override void Post(SendOrPostCallback d, object state)
        {
            try { queue.Add((d, state)); }
            catch (InvalidOperationException) { } // the device is off
        }

        public override void Send(SendOrPostCallback d, object state) => Run(() => { d(state); return 0; });

        public override SynchronizationContext CreateCopy() => this;

        // Runs f on the main thread and waits for its result.
        public T Run<T>(Func<T> f)
        {
            if (IsMainThread)
            {
                return f();
            }
            T result = default;
            ExceptionDispatchInfo error = null;
            using var done = new ManualResetEventSlim();
            Post(_ =>
            {
                try { result = f(); }
                catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                finally { done.Set(); }
            }, null);
            if (!done.Wait(TimeSpan.FromSeconds(60)))
            {
                throw new TimeoutException("The main thread did not answer within 60 s.");
            }
            error?.Throw();
            return result;
        }

        public void Dispose() => queue.CompleteAdding();

        // IDispatcher / IDispatcherProvider: MAUI's view of the same loop.
        public bool IsDispatchRequired => !IsMainThread;

        public bool Dispatch(Action action)
        {
            Post(_ => action(), null);
            // Returns true even after Dispose, when Post silently drops the action; on Android,
            // MAUI returns what the looper's handler gives back from posting, which is false once
            // that looper is quitting.
            return true;
        }

        public bool DispatchDelayed(TimeSpan delay, Action action)
        {
            Task.Delay(delay).ContinueWith(_ => Dispatch(action));
            return true;
        }

        public IDispatcherTimer CreateTimer() => new MainTimer(this);

        public IDispatcher GetForCurrentThread() => IsMainThread ? this : null;

        sealed class MainTimer : IDispatcherTimer
        {
            readonly MainLoop loop;
            Timer timer;

            public MainTimer(MainLoop loop) { this.loop = loop; }

            public TimeSpan Interval { get; set; }
            public bool IsRepeating { get; set; } = true;
            public bool IsRunning => timer != null;
            public event EventHandler Tick;

            public void Start()
            {
                Stop();
                timer = new Timer(_ => loop.Dispatch(() =>
                {
                    if (!IsRunning) { return; }
                    if (!IsRepeating) { Stop(); }
                    Tick?.Invoke(this, EventArgs.Empty);
                }), null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);
            }

            public void Stop()
            {
                timer?.Dispose();
                timer = null;
            }
        }
    }
}

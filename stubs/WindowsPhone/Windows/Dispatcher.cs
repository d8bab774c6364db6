// Stand-in of the phone platform (System.Windows.Threading): the UI thread. One thread runs, in order, what the
// dispatcher is given and the ticks of its timers; whoever plays the phone runs its own steps there with Invoke.
using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private readonly Thread thread;

        public Dispatcher()
        {
            thread = new Thread(() =>
            {
                foreach (var action in queue.GetConsumingEnumerable())
                    action();
            }) { IsBackground = true, Name = "UI" };
            thread.Start();
        }

        public bool CheckAccess()
        {
            return Thread.CurrentThread == thread;
        }

        public void BeginInvoke(Action a)
        {
            queue.Add(a);
        }

        /// <summary>Runs the action on the UI thread after what is queued before it, and waits for it.</summary>
        public void Invoke(Action a)
        {
            if (CheckAccess())
            {
                a();
                return;
            }
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                queue.Add(() =>
                {
                    try { a(); }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            error?.Throw();
        }
    }

    public class DispatcherTimer
    {
        private Timer timer;

        public TimeSpan Interval { get; set; }

        public bool IsEnabled => timer != null;

        public event EventHandler Tick;

        public void Start()
        {
            Stop();
            timer = new Timer(_ => System.Windows.Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                if (IsEnabled)
                    Tick?.Invoke(this, EventArgs.Empty);
            }), null, Interval, Interval);
        }

        public void Stop()
        {
            timer?.Dispose();
            timer = null;
        }
    }
}

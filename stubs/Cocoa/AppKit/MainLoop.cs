// Stands in for the main run loop of a Cocoa app: one thread that runs queued work in order. It is the
// main thread's SynchronizationContext, so an await in a control's code resumes on it, as in Xamarin.Mac.
using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace AppKit
{
    internal sealed class MainLoop : SynchronizationContext
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly int _threadId;

        public MainLoop()
        {
            _threadId = Environment.CurrentManagedThreadId;
            Instance = this;
            SetSynchronizationContext(this);
        }

        public static MainLoop Instance { get; private set; }

        public bool IsMainThread => Environment.CurrentManagedThreadId == _threadId;

        public override void Post(SendOrPostCallback d, object state)
        {
            _queue.Add(() => d(state));
        }

        /// <summary>
        /// Runs the work on the main thread and waits for it; an exception it throws is thrown here.
        /// </summary>
        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsMainThread)
            {
                d(state);
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                _queue.Add(() =>
                {
                    try
                    {
                        d(state);
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
            if (error != null)
            {
                ExceptionDispatchInfo.Throw(error);
            }
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }

        /// <summary>
        /// Runs queued work until stop says so. As NSApplication reports an exception from an event and
        /// goes on, an exception from queued work is written to stderr and the loop goes on.
        /// </summary>
        public void RunUntil(Func<bool> stop)
        {
            while (!stop())
            {
                var work = _queue.Take();
                try
                {
                    work();
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine($"Uncaught exception on the main thread: {ex}");
                }
            }
        }
    }
}

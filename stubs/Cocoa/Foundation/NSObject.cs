// Stands in for Foundation.NSObject (Xamarin.Mac): the base of every Cocoa object, with the main-thread
// calls that run on the stand-in's main loop.
using System;
using AppKit;

namespace Foundation
{
    public class NSObject : IDisposable
    {
        public NSObject()
        {
        }

        /// <summary>
        /// The handle a storyboard passes when it makes a registered class; there is no native object here.
        /// </summary>
        protected NSObject(IntPtr handle)
        {
        }

        /// <summary>
        /// Runs the action on the main loop and waits for it; on the main thread, or before the loop runs,
        /// it runs at once.
        /// </summary>
        public void InvokeOnMainThread(Action action)
        {
            if (MainLoop.Instance == null)
            {
                action();
                return;
            }
            MainLoop.Instance.Send(_ => action(), null);
        }

        /// <summary>
        /// Queues the action on the main loop and returns.
        /// </summary>
        public void BeginInvokeOnMainThread(Action action)
        {
            if (MainLoop.Instance == null)
            {
                action();
                return;
            }
            MainLoop.Instance.Post(_ => action(), null);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}

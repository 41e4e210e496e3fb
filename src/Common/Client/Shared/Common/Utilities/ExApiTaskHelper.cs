/*
 * Provides one process-wide event hub: callers get the shared instance through GetInstance,
 * subscribers attach to ExecuteApiEventHappened, and RaiseExecuteApiEvent forwards the caller's
 * sender and arguments to them. ExecuteLocked is a flag kept for callers and is not read here.
 */
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales;
using System;

namespace Alsaren.miviVel.Common.Client.Shared.Common.Utilities
{
    public class ExApiTaskHelper
    {
        public bool ExecuteLocked { get; set; }
        private static ExApiTaskHelper _singleton;
        private static readonly object Locker = new object();

        private ExApiTaskHelper()
        {
        }


        public static ExApiTaskHelper GetInstance()
        {
            // The outer check skips the lock once the instance exists; the inner one stops two
            // threads that both passed the first check from each creating an instance.
            if (_singleton == null)
            {
                lock (Locker)
                {
                    if (_singleton == null)
                    {
                        _singleton = new ExApiTaskHelper();
                    }
                }
            }
            return _singleton;
        }

        public event EventHandler<ExecuteApiEventArgs> ExecuteApiEventHappened;

        private void OnExecuteApiEventHappened(object sender, ExecuteApiEventArgs args)
        {
            ExecuteApiEventHappened?.Invoke(sender, args);
        }

        public void RaiseExecuteApiEvent(object sender, ExecuteApiEventArgs args)
        {
            OnExecuteApiEventHappened(sender, args);
        }


    }
}

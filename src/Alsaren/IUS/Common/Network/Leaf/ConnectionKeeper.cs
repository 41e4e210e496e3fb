using System;
using System.Threading;
using Alsaren.IUS.Common.Log;

namespace Alsaren.IUS.Common.Network.Leaf
{
    /// <summary>
    /// Watches a leaf and raises Offlined while its link is down, once a second until stopped,
    /// so the owner can build a new link and try again if that fails. A leaf closed on purpose
    /// is not reported. Offlined runs on the keeper's own thread, one call at a time, and may
    /// call Stop.
    /// </summary>
    public class ConnectionKeeper
    {
        private const int CheckInterval = 1000;
        private readonly ClientLeaf _leaf;
        private readonly object _locker = new object();
        private ManualResetEvent _stopped;

        public event EventHandler Offlined;

        public ConnectionKeeper(ClientLeaf leaf)
        {
            _leaf = leaf;
        }

        public void Start()
        {
            lock (_locker)
            {
                if (_stopped != null)
                {
                    return;
                }
                var stopped = new ManualResetEvent(false);
                _stopped = stopped;
                new Thread(() => Keep(stopped)) { IsBackground = true, Name = "ConnectionKeeper" }.Start();
            }
        }

        public void Stop()
        {
            lock (_locker)
            {
                _stopped?.Set();
                _stopped = null;
            }
        }

        private void Keep(ManualResetEvent stopped)
        {
            while (!stopped.WaitOne(CheckInterval))
            {
                if (_leaf.Online || _leaf.IsClosed)
                {
                    continue;
                }
                try
                {
                    Offlined?.Invoke(this, EventArgs.Empty);
                }
                catch (Exception e)
                {
                    Logger.WriteLineError($"ConnectionKeeper Offlined handler failed: {e}");
                }
            }
        }
    }
}

/*
 * Runs one background thread per Start that sends a HeartRateRequest for the session after every
 * interval while the leaf is online, until Stop sets that run's event. Start and Stop share a lock
 * and each run gets its own event, so the pair may be called in any order and repeated.
 */
using System;
using System.Threading;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.Login;

namespace Alsaren.IUS.Common.Network.Leaf
{
    /// <summary>
    /// Tells the server every few seconds that the session is still in use. A heartbeat that
    /// fails is logged; noticing a dropped link is the ConnectionKeeper's work.
    /// </summary>
    public class HeartRateKeeper
    {
        private readonly string _sessionId;
        private readonly ClientLeaf _leaf;
        private readonly int _intervalSeconds;
        private readonly object _locker = new object();
        /// <summary>
        /// Null while stopped; otherwise the event that ends the running thread, and a second Start
        /// while it is set does nothing.
        /// </summary>
        private ManualResetEvent _stopped;

        public HeartRateKeeper(string sessionId, ClientLeaf leaf, int intervalSeconds)
        {
            _sessionId = sessionId;
            _leaf = leaf;
            _intervalSeconds = intervalSeconds;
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
                // The thread keeps the event it was started with, so a quick Stop and Start can't
                // leave the old thread waiting on the new event.
                new Thread(() => Beat(stopped)) { IsBackground = true, Name = "HeartRateKeeper" }.Start();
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

        private void Beat(ManualResetEvent stopped)
        {
            // WaitOne returns true once Stop sets the event; otherwise it times out and a beat
            // follows, so with 10 seconds the first beat goes out 10 seconds after Start.
            while (!stopped.WaitOne(TimeSpan.FromSeconds(_intervalSeconds)))
            {
                if (!_leaf.Online)
                {
                    // While offline the turn is skipped without sending.
                    continue;
                }
                try
                {
                    var result = ResultMessage.Convert(_leaf.Send(new HeartRateRequest(_sessionId)));
                    // A result other than CCR.OK is only logged; the keeper goes on beating.
                    if (result != CCR.OK)
                    {
                        Logger.WriteLineWarn($"Heartbeat of session {_sessionId} was not accepted: code {result?.Code}");
                    }
                }
                catch (Exception e)
                {
                    Logger.WriteLineWarn($"Heartbeat of session {_sessionId} failed: {e.Message}");
                }
            }
        }
    }
}

/*
 * Keeps a live-talking session alive by sending a heartbeat for one account and chat table every
 * few seconds on a background task. Start launches the loop and Stop ends it, and any failed
 * heartbeat stops the session through the live-talking manager and also ends the loop.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Network.Leaf;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Protocol.Messages.Client;
using Alsaren.miviVel.Protocol.Messages.Client.LiveTalking;
using Timer = System.Timers.Timer;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient
{
    public class LiveTalkingHeartrateKeeper
    {
        private readonly ILiveTalkingManager _liveTalkingManager;

        private readonly ClientLeaf _clientLeaf;
        private readonly string _chatTableId;
        private readonly string _accountId;
        /// <summary>
        /// Volatile so that the background loop sees a Stop issued from another thread.
        /// </summary>
        private volatile bool _stopped;
        /// <summary>
        /// The loop waits on this between heartbeats with a timeout, and Stop sets it so the loop
        /// wakes at once instead of sleeping out the interval.
        /// </summary>
        private readonly ManualResetEvent _waitEvent = new ManualResetEvent(false);

        /// <summary>
        /// Interval in seconds between heartbeats, passed to TimeSpan.FromSeconds below.
        /// </summary>
        private readonly int _heartRate = 3; 

        public LiveTalkingHeartrateKeeper(ClientLeaf clientLeaf, string chatTableId, string accountId)
        {
            _liveTalkingManager = AppManager.Instance.GetManager<ILiveTalkingManager>();
            this._clientLeaf = clientLeaf;
            _chatTableId = chatTableId;
            _accountId = accountId;
        }

        /// <summary>
        /// Calling Start twice without a Stop starts a second loop. Start clears the event left
        /// signalled by a Stop, so a restarted loop waits the interval again.
        /// </summary>
        public void Start()
        {
            _stopped = false;
            _waitEvent.Reset();
            DoHeartRate();
        }

        public void Stop()
        {
            _stopped = true;
            _waitEvent.Set();
        }

        private void DoHeartRate()
        {
            Task.Run(() =>
            {
                while (!_stopped)
                {
                    try
                    {
                        LiveTalkingHeartRateRequest request = new LiveTalkingHeartRateRequest(_accountId, _chatTableId);
                        ResultMessage result = ResultMessage.Convert(_clientLeaf.Send(request));
                        // A reply that is not CCR.OK is turned into an exception, so it takes the
                        // same shutdown path as a send failure.
                        if (result != CCR.OK)
                        {
                            throw new InvalidDataException();
                        }
                    }
                    catch (Exception e)
                    {
                        // The manager's StopLivetalkingWhenLogOff runs first, then Stop sets the
                        // flag and the event, so the WaitOne below returns immediately and the
                        // loop exits.
                        _liveTalkingManager.StopLivetalkingWhenLogOff();
                        Stop();
                        Logger.WriteLineError($"DoLiveTalkingHeartRate Exception:{e}");
                        if (e is IUS.Common.Client.Exceptions.SendException)
                        {
                            Logger.WriteLineError($"DoLiveTalkingHeartRate error:{e.InnerException}");
                        }
                    }
                    _waitEvent.WaitOne(TimeSpan.FromSeconds(_heartRate));
                }
            });
        }
    }
}

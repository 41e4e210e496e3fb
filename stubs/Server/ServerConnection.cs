// Part of the stand-in for the cloud server (see Program.cs).
using System;
using System.Threading;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Network.Tcp;
using Alsaren.IUS.Common.Transfer;

namespace miviVel.Server
{
    /// <summary>
    /// One client link. Requests are answered one after another in the order they came; the
    /// client's answers to pushed messages are only logged. AccountId and SessionId are set
    /// while an account is logged in on this link.
    /// </summary>
    public class ServerConnection
    {
        private readonly CloudServer _server;
        private readonly ITcp _tcp;
        private int _lastPushId;

        public string AccountId { get; set; }

        public string SessionId { get; set; }

        public ServerConnection(CloudServer server, ITcp tcp)
        {
            _server = server;
            _tcp = tcp;
        }

        public void Start()
        {
            new Thread(Serve) { IsBackground = true, Name = "ServerConnection" }.Start();
        }

        /// <summary>
        /// Sends a message the client did not ask for; the client gets it through MessageArrived.
        /// </summary>
        public void Push(Message message)
        {
            _tcp.Write(new TcpFrame(false, Interlocked.Increment(ref _lastPushId), 1, 1, message));
        }

        public void Close()
        {
            _tcp.Close();
        }

        private void Serve()
        {
            try
            {
                TcpFrame frame;
                while ((frame = _tcp.Read()) != null)
                {
                    if (frame.IsReply)
                    {
                        Logger.WriteLineDebug($"CloudServer got {frame.Message} for push {frame.Id}");
                        continue;
                    }
                    var reply = _server.Handle(this, frame.Message);
                    _tcp.Write(new TcpFrame(true, frame.Id, 1, 1, reply));
                }
            }
            catch (Exception e)
            {
                Logger.WriteLineInfo($"CloudServer link of {AccountId} ended: {e.Message}");
            }
            _tcp.Close();
            _server.Remove(this);
        }
    }
}

// Part of the stand-in for the cloud server (see Program.cs).
using System;
using System.Linq;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.Login;
using Alsaren.miviVel.Protocol.Messages.Common;
using Alsaren.miviVel.Protocol.Messages.Login;

namespace miviVel.Server
{
    /// <summary>
    /// Log in, log off and heartbeat. A session belongs to the link it was opened on and ends
    /// with it.
    /// </summary>
    public class LoginHandlers
    {
        private readonly CloudServer _server;
        private readonly object _locker = new object();

        public LoginHandlers(CloudServer server)
        {
            _server = server;
        }

        public void Register()
        {
            _server.Handlers[LoginTags.Login.Id] = Login;
            _server.Handlers[LoginTags.Logoff.Id] = Logoff;
            _server.Handlers[LoginTags.Hartrate.Id] = HeartRate;
        }

        /// <summary>
        /// An account that is logged in on another link gives DuplicateLogin, unless the request
        /// forces the login: then the other link is told by ConnectionReplacedNotification and
        /// loses its session.
        /// </summary>
        private Message Login(ServerConnection connection, Message message)
        {
            var request = LoginRequest.Convert(message);
            var account = _server.Seed.FindAccount(request.Name);
            if (account == null)
            {
                return new LoginResult(LoginStatus.WrongAccount, string.Empty, string.Empty);
            }
            if (account.Password != request.Password)
            {
                return new LoginResult(LoginStatus.WrongPassword, account.Id, string.Empty);
            }
            lock (_locker)
            {
                var other = _server.Connections.FirstOrDefault(c => c != connection && c.AccountId == account.Id);
                if (other != null)
                {
                    if (!request.Force)
                    {
                        return new LoginResult(LoginStatus.DuplicateLogin, account.Id, string.Empty);
                    }
                    other.AccountId = null;
                    other.SessionId = null;
                    try
                    {
                        other.Push(new ConnectionReplacedNotification());
                    }
                    catch (Exception e)
                    {
                        Logger.WriteLineWarn($"CloudServer can not tell the replaced link of {account.Name}: {e.Message}");
                    }
                }
                connection.AccountId = account.Id;
                connection.SessionId = Guid.NewGuid().ToString("N");
                Logger.WriteLineInfo($"CloudServer: {account.Name} logged in, session {connection.SessionId}");
                return new LoginResult(LoginStatus.Success, account.Id, connection.SessionId);
            }
        }

        private Message Logoff(ServerConnection connection, Message message)
        {
            var request = LogoffRequest.Convert(message);
            var account = _server.Seed.FindAccount(request.Name);
            if (account == null)
            {
                return new LogoffResult(LogoffStatus.WrongAccount);
            }
            if (account.Password != request.Password)
            {
                return new LogoffResult(LogoffStatus.WrongPassword);
            }
            lock (_locker)
            {
                foreach (var loggedIn in _server.Connections.Where(c => c.AccountId == account.Id))
                {
                    loggedIn.AccountId = null;
                    loggedIn.SessionId = null;
                }
            }
            Logger.WriteLineInfo($"CloudServer: {account.Name} logged off");
            return new LogoffResult(LogoffStatus.Success);
        }

        private Message HeartRate(ServerConnection connection, Message message)
        {
            var request = HeartRateRequest.Convert(message);
            if (connection.SessionId != null && connection.SessionId == request.AccountSessionId)
            {
                return CCR.OK;
            }
            return new ErrorResult(CloudServer.ErrorCode, $"Unknown session {request.AccountSessionId}");
        }
    }
}

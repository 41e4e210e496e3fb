/*
 * Event arguments for login and logoff results. LoginArgs pairs the login status with an offline
 * flag. LogOffArgs pairs the logoff status with a server-address-change flag, which is false
 * unless given.
 */
using System;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    public class LoginArgs : EventArgs
    {
        public LoginStatus LoginStatus { get; }

        public bool IsOffLine { get; }

        public LoginArgs(bool isOffLine, LoginStatus loginStatus)
        {
            IsOffLine = isOffLine;
            LoginStatus = loginStatus;
        }
    }

    public class LogOffArgs : EventArgs
    {
        public LogoffStatus LogoffStatus { get; }

        public bool ChangeSeverAddress { get; }

        public LogOffArgs(LogoffStatus logoffStatus, bool changeSeverAddress = false)
        {
            LogoffStatus = logoffStatus;
            ChangeSeverAddress = changeSeverAddress;
        }
    }
}

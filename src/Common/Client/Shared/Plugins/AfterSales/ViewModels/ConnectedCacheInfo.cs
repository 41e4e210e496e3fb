using System;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.AfterSales.ViewModels
{
    /// <summary>
    /// A terminal that was connected when the account began to log in again, and when.
    /// </summary>
    public class ConnectedCacheInfo
    {
        public DateTime DisconnectTime { get; }

        public ConnectedCacheInfo(string terminalId, DateTime disconnectTime)
        {
            DisconnectTime = disconnectTime;
        }
    }
}

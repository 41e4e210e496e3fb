/*
 * Event data for a remote terminal's disconnection. It carries the terminal id and the disconnect
 * type, both set once by the constructor and read-only afterwards.
 */
using System;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales
{
    /// <summary>
    /// A remote terminal's link ended, and how.
    /// </summary>
    public class DisconnectArgs : EventArgs
    {
        public string TerminalId { get; }

        public DisconnectType Type { get; }

        public DisconnectArgs(string terminalId, DisconnectType type)
        {
            TerminalId = terminalId;
            Type = type;
        }
    }
}

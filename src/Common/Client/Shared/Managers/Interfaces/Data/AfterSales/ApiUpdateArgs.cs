using System;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales
{
    /// <summary>
    /// A terminal's answer to an API request: its API tree as XML, or Failed.
    /// </summary>
    public class ApiUpdateArgs : EventArgs
    {
        public string TerminalId { get; }

        public string ApiContent { get; }

        public bool Failed { get; }

        public ApiUpdateArgs(string terminalId, string apiContent, bool failed)
        {
            TerminalId = terminalId;
            ApiContent = apiContent;
            Failed = failed;
        }
    }
}

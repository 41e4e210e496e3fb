using System;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.AfterSales.ViewModels
{
    /// <summary>
    /// The UTC time range picked for a log fetch.
    /// </summary>
    public class SelectDateArgs : EventArgs
    {
        public DateTime From { get; }

        public DateTime To { get; }

        public SelectDateArgs(DateTime from, DateTime to)
        {
            From = from;
            To = to;
        }
    }
}

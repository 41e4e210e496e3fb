/*
 * Event data holding one summary string, fixed at construction and exposed read-only.
 */
using System;
namespace Alsaren.miviVel.Common.Client.Shared.Managers.DiagnosisTerm.Args
{
    public class TermItemChangedEventArgs : EventArgs
    {
        public string Summary { get; }
        public TermItemChangedEventArgs(string summary)
        {
            Summary = summary;
        }
    }
}

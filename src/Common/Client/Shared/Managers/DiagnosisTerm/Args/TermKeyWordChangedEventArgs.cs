/*
 * Event data carrying one keyword string, set by the constructor and read-only afterwards.
 */
using System;
namespace Alsaren.miviVel.Common.Client.Shared.Managers.DiagnosisTerm.Args
{
    public class TermKeyWordChangedEventArgs : EventArgs
    {
        public string KeyWord { get; }
        public TermKeyWordChangedEventArgs(string keyword)
        {
            this.KeyWord = keyword;
        }
    }
}

/*
 * Event data naming the template added and the template removed in a change. The private setters
 * fix both values after construction.
 */
using System;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Term;
namespace Alsaren.miviVel.Common.Client.Shared.Managers.DiagnosisTerm.Args
{
    public class TermTemplateChangedEventArgs: EventArgs
    {
        public TermTemplate Added { get; private set; }
        public TermTemplate Removed { get; private set; }
        public TermTemplateChangedEventArgs(TermTemplate added, TermTemplate removed)
        {
            this.Added = added;
            this.Removed = removed;
        }
    }
}

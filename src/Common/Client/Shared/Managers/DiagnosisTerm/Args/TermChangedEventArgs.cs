/*
 * Event data carrying the term added and the term removed in one change; the constructor does not
 * check either for null.
 */
using System;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Term;
namespace Alsaren.miviVel.Common.Client.Shared.Managers.DiagnosisTerm.Args
{
    public class TermChangedEventArgs : EventArgs
    {
        public Term AddedTerm { get; }
        public Term RemovedTerm { get; }
        public TermChangedEventArgs(Term added, Term removed)
        {
            AddedTerm = added;
            RemovedTerm = removed;
        }
    }
}

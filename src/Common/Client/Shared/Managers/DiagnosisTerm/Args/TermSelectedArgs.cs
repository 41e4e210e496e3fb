/*
 * Event data pairing sequences of descriptions and summaries for a selection.
 */
using System;
using System.Collections.Generic;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Term;
namespace Alsaren.miviVel.Common.Client.Shared.Managers.DiagnosisTerm.Args
{
    public class TermSelectedArgs : EventArgs
    {
        public IEnumerable<string> Summarys { get; }
        public IEnumerable<string> Descriptions { get; }
        /// <summary>
        /// Descriptions come first and summaries second here, the reverse of the property order.
        /// </summary>
        public TermSelectedArgs(IEnumerable<string> descriptions, IEnumerable<string> summarys)
        {
            Summarys = summarys;
            Descriptions = descriptions;
        }
    }
}

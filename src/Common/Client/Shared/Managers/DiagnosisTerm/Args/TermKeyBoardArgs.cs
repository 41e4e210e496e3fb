/*
 * Event data carrying a single key value string, set once in the constructor.
 */
using System;
namespace Alsaren.miviVel.Common.Client.Shared.Managers.DiagnosisTerm.Args
{
    public class TermKeyBoardArgs:EventArgs
    {
        public string KeyValue { get; }
        public TermKeyBoardArgs(string keyValue)
        {
            this.KeyValue = keyValue;
        }
    }
}

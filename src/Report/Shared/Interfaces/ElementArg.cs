/*
 * Event data carrying a position Index and a MaxIndex bound, both set only through the
 * constructor.
 */
using System;
namespace Alsaren.miviVel.Report.Shared.Interfaces
{
    public class ElementArg : EventArgs
    {
        public int Index { get; set; }
        public int MaxIndex { get; set; }
        public ElementArg(int index, int maxIndex)
        {
            Index = index;
            MaxIndex = maxIndex;
        }
    }
}

/*
 * Message element holding a DateTime fixed at construction.
 */
using System;

namespace Alsaren.IUS.Common.Transfer
{
    public class DateTimeElement : MessageElement
    {
        public DateTime Value { get; }

        public DateTimeElement(DateTime value)
        {
            Value = value;
        }
    }
}

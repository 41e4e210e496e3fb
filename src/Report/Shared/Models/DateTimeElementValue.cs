/*
 * Nullable date-time value: two nulls count as equal, and loose input is parsed from its text
 * form.
 */
using System;

namespace Alsaren.miviVel.Report.Shared.Models
{
    public class DateTimeElementValue : ElementValue<DateTime?>
    {
        public DateTimeElementValue(DateTime? dateTime) : base(dateTime)
        {
            ValueType = ValueType.Datetime;
        }

        public override IElementValue Clone()
        {
            return new DateTimeElementValue(Value);
        }

        protected override bool ValueEquals(DateTime? value)
        {
            // One side null and the other not means a change; two nulls are equal; otherwise
            // DateTime == compares ticks only.
            if ((value == null && Value != null) || (value != null && Value == null))
                return false;
            return value == null || value == Value;
        }

        protected override DateTime? ConvertValue(object value)
        {
            if (value == null)
                return null;
            DateTime result;
            // Text that DateTime.TryParse rejects under the current culture, for example "abc",
            // becomes null instead of throwing.
            return DateTime.TryParse(value.ToString(), out result) ? result : (DateTime?)null;
        }
    }
}

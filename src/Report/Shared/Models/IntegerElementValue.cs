/*
 * Nullable integer value compared with the lifted == operator, so two nulls are equal and null
 * never equals a number.
 */
namespace Alsaren.miviVel.Report.Shared.Models
{
    public class IntegerElementValue : ElementValue<int?>
    {
        public IntegerElementValue(int? value) : base(value)
        {
            ValueType = ValueType.Integer;
        }

        protected override bool ValueEquals(int? value)
        {
            return value == Value;
        }

        public override IElementValue Clone()
        {
            return new IntegerElementValue(Value);
        }

        protected override int? ConvertValue(object value)
        {
            if (value == null)
                return null;
            int result;
            // Runs int.TryParse on the text form, so "3.5" or "abc" becomes null rather than
            // throwing.
            return int.TryParse(value.ToString(), out result) ? result : (int?) null;
        }
    }
}

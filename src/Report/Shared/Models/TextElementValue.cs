/*
 * Plain string value: change detection uses ordinal string equality, and loose input becomes its
 * ToString text.
 */
namespace Alsaren.miviVel.Report.Shared.Models
{
    public class TextElementValue : ElementValue<string>
    {
        public TextElementValue(string value) : base(value)
        {
            ValueType = ValueType.String;
        }

        public override IElementValue Clone()
        {
            return new TextElementValue(Value);
        }

        protected override bool ValueEquals(string value)
        {
            return value == Value;
        }

        protected override string ConvertValue(object value)
        {
            // For example, 42 becomes "42"; null stays null.
            return value?.ToString();
        }
    }
}

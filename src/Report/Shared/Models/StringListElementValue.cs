/*
 * List of text values that reports ValueType.StringList.
 */
using System.Collections.Generic;

namespace Alsaren.miviVel.Report.Shared.Models
{
    public class StringListElementValue : ListElementValue<TextElementValue>
    {
        public StringListElementValue(IEnumerable<TextElementValue> textElementValues)
            : base(textElementValues)
        {
            ValueType = ValueType.StringList;
        }

        public override IElementValue Clone()
        {
            // Copies the list but not the TextElementValue items, which both lists share.
            return new StringListElementValue(Value);
        }
    }

}

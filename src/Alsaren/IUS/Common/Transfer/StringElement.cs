/*
 * Holds a single string value in a message element, set once at construction.
 */
namespace Alsaren.IUS.Common.Transfer
{
    public class StringElement : MessageElement
    {
        public string Value { get; }

        public StringElement(string value)
        {
            Value = value;
        }
    }
}

/*
 * Message element holding an int fixed at construction.
 */
namespace Alsaren.IUS.Common.Transfer
{
    public class IntegerElement : MessageElement
    {
        public int Value { get; }

        public IntegerElement(int value)
        {
            Value = value;
        }
    }
}

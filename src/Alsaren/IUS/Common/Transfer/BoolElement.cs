/*
 * Message element holding a bool fixed at construction.
 */
namespace Alsaren.IUS.Common.Transfer
{
    public class BoolElement : MessageElement
    {
        public bool Value { get; }

        public BoolElement(bool value)
        {
            Value = value;
        }
    }
}

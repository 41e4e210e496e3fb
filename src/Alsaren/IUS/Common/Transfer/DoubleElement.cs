/*
 * Message element holding a double fixed at construction.
 */
namespace Alsaren.IUS.Common.Transfer
{
    public class DoubleElement : MessageElement
    {
        public double Value { get; }

        public DoubleElement(double value)
        {
            Value = value;
        }
    }
}

/*
 * Message element holding a float fixed at construction.
 */
namespace Alsaren.IUS.Common.Transfer
{
    public class FloatElement : MessageElement
    {
        public float Value { get; }

        public FloatElement(float value)
        {
            Value = value;
        }
    }
}

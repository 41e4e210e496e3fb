/*
 * Message element holding a buffer, possibly null, fixed at construction.
 */
using Alsaren.IUS.Common.IO;

namespace Alsaren.IUS.Common.Transfer
{
    public class BufferElement : MessageElement
    {
        public IBuffer Value { get; }

        public BufferElement(IBuffer value)
        {
            Value = value;
        }
    }
}

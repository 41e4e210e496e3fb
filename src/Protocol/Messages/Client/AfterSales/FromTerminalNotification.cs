/*
 * Notification carrying a raw byte array. The sending constructor wraps the array in a ByteBuffer
 * inside a BufferElement, and the decoding constructor unwraps the buffer back to bytes. Convert
 * returns null unless the tag is FromTerminalNotification.
 */
using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.AfterSales;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
    internal class FromTerminalNotification : DictionaryMessage
    {
        public byte[] Parameters { get; }

        public FromTerminalNotification(byte[] parameters)
            : base(AfterSalesTags.FromTerminalNotification)
        {
            // The property holds a reference to the caller's array, so later changes to that array
            // show through Parameters.
            Parameters = parameters;
            AddMessage(AfterSalesTags.Parameters, new BufferElement(new ByteBuffer(parameters)));
        }

        public FromTerminalNotification(Message message)
            : base(message)
        {
            Parameters = GetElement<BufferElement>(AfterSalesTags.Parameters).Value.GetBytes();
        }

        public new static FromTerminalNotification Convert(Message message)
        {
            return message.Tag == AfterSalesTags.FromTerminalNotification ? new FromTerminalNotification(message) : null;
        }
    }
}

/*
 * Result carrying a script file as a buffer, with a separate integer size, each stored under its
 * own tag. The private constructor decodes both, and Convert returns null for tags other than
 * FindScriptResult.
 */
using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.AfterSales;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
    public class FindScriptResult : DictionaryMessage
    {
        public IBuffer FileData { get; }
        public int FileSize { get; }

        public FindScriptResult(IBuffer fileData, int fileSize)
            : base(AfterSalesTags.FindScriptResult)
        {
            FileData = fileData;
            // FileSize is taken from the caller and not computed from the buffer, so the sender
            // must keep the two consistent.
            FileSize = fileSize;

            AddMessage(AfterSalesTags.FileData, new BufferElement(fileData));
            AddMessage(AfterSalesTags.FileSize, new IntegerElement(fileSize));
        }

        private FindScriptResult(Message message)
            : base(message)
        {
            FileData = GetElement<BufferElement>(AfterSalesTags.FileData).Value;
            FileSize = GetElement<IntegerElement>(AfterSalesTags.FileSize).Value;
        }

        public new static FindScriptResult Convert(Message message)
        {
            return message.Tag == AfterSalesTags.FindScriptResult ? new FindScriptResult(message) : null;
        }
    }
}

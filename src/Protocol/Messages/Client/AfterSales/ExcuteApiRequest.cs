/*
 * Client request with a terminal id plus the Path, Arg and Loops fields of ExcuteApiNotification,
 * using the same tags for those three. The public constructor encodes all four values and the
 * private one decodes them. Convert returns null for any tag other than ExcuteApiRequest.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.AfterSales;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
    public class ExcuteApiRequest : ClientRequestMessage
    {
        public string TerminalId { get; }
        public string Path { get; }
        public int Arg { get; }
        public int Loops { get; }

        public ExcuteApiRequest(string terminalId, string path, int arg, int loops)
            : base(AfterSalesTags.ExcuteApiRequest)
        {
            // TerminalId is the only field not shared with ExcuteApiNotification. The other three
            // use the same tags and element types, so both messages agree on their layout.
            TerminalId = terminalId;
            AddMessage(AfterSalesTags.TerminalId, new StringElement(TerminalId));

            Path = path;
            AddMessage(AfterSalesTags.Path, new StringElement(Path));

            Arg = arg;
            AddMessage(AfterSalesTags.Arg, new IntegerElement(Arg));

            Loops = loops;
            AddMessage(AfterSalesTags.Loops, new IntegerElement(Loops));
        }

        private ExcuteApiRequest(Message message)
            : base(message)
        {
            TerminalId = GetElement<StringElement>(AfterSalesTags.TerminalId).Value;
            Path = GetElement<StringElement>(AfterSalesTags.Path).Value;
            Arg = GetElement<IntegerElement>(AfterSalesTags.Arg).Value;
            Loops = GetElement<IntegerElement>(AfterSalesTags.Loops).Value;
        }

        public new static ExcuteApiRequest Convert(Message message)
        {
            return message.Tag == AfterSalesTags.ExcuteApiRequest ? new ExcuteApiRequest(message) : null;
        }
    }
}

/*
 * Client request naming one terminal id. The public constructor encodes it under
 * AfterSalesTags.TerminalId and the private one reads that key back. Convert rebuilds only
 * messages tagged ConnectRequest and returns null otherwise.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.AfterSales;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
    public class ConnectRequest : ClientRequestMessage
    {
        public string TerminalId { get; }

        public ConnectRequest(string terminalId)
            : base(AfterSalesTags.ConnectRequest)
        {
            TerminalId = terminalId;
            AddMessage(AfterSalesTags.TerminalId, new StringElement(TerminalId));
        }

        private ConnectRequest(Message message)
            : base(message)
        {
            TerminalId = GetElement<StringElement>(AfterSalesTags.TerminalId).Value;
        }

        public new static ConnectRequest Convert(Message message)
        {
            return message.Tag == AfterSalesTags.ConnectRequest ? new ConnectRequest(message) : null;
        }
    }
}

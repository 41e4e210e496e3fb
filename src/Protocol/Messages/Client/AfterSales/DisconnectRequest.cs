/*
 * Client request carrying one terminal id. The public constructor encodes it under
 * AfterSalesTags.TerminalId and the private one reads it back. Convert rebuilds only messages
 * tagged DisconnectRequest and returns null for all others.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.AfterSales;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
    public class DisconnectRequest : ClientRequestMessage
    {
        public string TerminalId { get; }

        public DisconnectRequest(string termianlId)
            : base(AfterSalesTags.DisconnectRequest)
        {
            TerminalId = termianlId;
            AddMessage(AfterSalesTags.TerminalId, new StringElement(TerminalId));
        }

        private DisconnectRequest(Message message)
            : base(message)
        {
            TerminalId = GetElement<StringElement>(AfterSalesTags.TerminalId).Value;
        }

        public new static DisconnectRequest Convert(Message message)
        {
            return message.Tag == AfterSalesTags.DisconnectRequest ? new DisconnectRequest(message) : null;
        }
    }
}

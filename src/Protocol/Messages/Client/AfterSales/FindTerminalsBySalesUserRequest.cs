/*
 * Client request carrying one user id under AfterSalesTags.UserId and sent with the
 * FindTerminalsRequest tag. The private constructor reads the id back. Convert rebuilds only
 * messages with that tag and returns null otherwise.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.AfterSales;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
    public class FindTerminalsBySalesUserRequest : ClientRequestMessage
    {
        public string UserId { get; }

        public FindTerminalsBySalesUserRequest(string userId)
            : base(AfterSalesTags.FindTerminalsRequest)
        {
            UserId = userId;
            AddMessage(AfterSalesTags.UserId, new StringElement(userId));
        }

        private FindTerminalsBySalesUserRequest(Message message)
            : base(message)
        {
            UserId = GetElement<StringElement>(AfterSalesTags.UserId).Value;
        }

        public new static FindTerminalsBySalesUserRequest Convert(Message message)
        {
            return message.Tag == AfterSalesTags.FindTerminalsRequest ? new FindTerminalsBySalesUserRequest(message) : null;
        }
    }
}

/*
 * Carries a terminal id, API content text and a failure flag, the flag as a bool element, all
 * under the UpdateApiNotification tag. The private constructor, reached only through Convert after
 * the tag check, reads the three values back.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
    public class UpdateApiNotification : DictionaryMessage
    {
        public string TerminalId { get; }

        public string ApiContent { get; }

        public bool Failed { get; }

        public UpdateApiNotification(string terminalId, string apiContent, bool failed)
            : base(AfterSalesTags.UpdateApiNotification)
        {
            TerminalId = terminalId;
            // Each element is built from the property just assigned, so a property and its element
            // always hold the same value.
            AddMessage(AfterSalesTags.TerminalId, new StringElement(TerminalId));
            ApiContent = apiContent;
            AddMessage(AfterSalesTags.ApiContent, new StringElement(ApiContent));
            Failed = failed;
            AddMessage(AfterSalesTags.Failed, new BoolElement(Failed));
        }

        private UpdateApiNotification(Message message) : base(message)
        {
            TerminalId = GetElement<StringElement>(AfterSalesTags.TerminalId).Value;
            ApiContent = GetElement<StringElement>(AfterSalesTags.ApiContent).Value;
            Failed = GetElement<BoolElement>(AfterSalesTags.Failed).Value;
        }

        public static UpdateApiNotification Convert(Message message)
        {
            return message.Tag == AfterSalesTags.UpdateApiNotification
                ? new UpdateApiNotification(message)
                : null;
        }
    }
}

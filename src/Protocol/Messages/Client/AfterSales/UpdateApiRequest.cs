/*
 * Has the same shape as UpdateApiNotification but uses a target id in place of a terminal id,
 * under the UpdateApiRequest message tag and the TargetId element tag. Content and the failure
 * flag go as string and bool elements, and Convert returns null for other tags.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
    public class UpdateApiRequest : DictionaryMessage
    {
        public string TargetId { get; }

        public string ApiContent { get; }

        public bool Failed { get; }

        public UpdateApiRequest(string targetId, string apiContent, bool failed)
            : base(AfterSalesTags.UpdateApiRequest)
        {
            TargetId = targetId;
            AddMessage(AfterSalesTags.TargetId, new StringElement(TargetId));
            ApiContent = apiContent;
            AddMessage(AfterSalesTags.ApiContent, new StringElement(ApiContent));
            Failed = failed;
            AddMessage(AfterSalesTags.Failed, new BoolElement(Failed));
        }

        /// <summary>
        /// Reads the target id, content and flag back by the tags the public constructor writes.
        /// </summary>
        private UpdateApiRequest(Message message) : base(message)
        {
            TargetId = GetElement<StringElement>(AfterSalesTags.TargetId).Value;
            ApiContent = GetElement<StringElement>(AfterSalesTags.ApiContent).Value;
            Failed = GetElement<BoolElement>(AfterSalesTags.Failed).Value;
        }

        public static UpdateApiRequest Convert(Message message)
        {
            return message.Tag == AfterSalesTags.UpdateApiRequest ? new UpdateApiRequest(message) : null;
        }
    }
}

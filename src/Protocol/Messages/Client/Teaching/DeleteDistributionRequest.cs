/*
 * Carries one distribution id as a client request under the DeleteDistributionRequest tag. One
 * constructor writes the id under TeachingTags.Id and the other reads it back from the same key.
 * Convert returns null for any other message tag.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
    /// <summary>
    /// 删除分发请求
    /// </summary>
    public class DeleteDistributionRequest : ClientRequestMessage
    {
        ///<summary>
        ///分发Id
        ///</summary> 
        public string Id { get; }

        /// <summary>
        /// 删除分发请求
        /// </summary>
        /// <param name="id">分发Id</param>
        public DeleteDistributionRequest(string id) : base(TeachingTags.DeleteDistributionRequest)
        {
            this.Id = id;
            this.AddMessage(TeachingTags.Id, new StringElement(Id));
        }

        /// <summary>
        /// 删除分发请求
        /// </summary>
        /// <param name="message">消息</param>
        public DeleteDistributionRequest(Message message) : base(message)
        {
            // This constructor is public and does no tag check of its own; only Convert applies
            // that check.
            this.Id = this.GetElement<StringElement>(TeachingTags.Id).Value;
        }

        public static DeleteDistributionRequest Convert(Message message)
        {
            if (message.Tag != TeachingTags.DeleteDistributionRequest)
            {
                return null;
            }

            return new DeleteDistributionRequest(message);
        }
    }
}

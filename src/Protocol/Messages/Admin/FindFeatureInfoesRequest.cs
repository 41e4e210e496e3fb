/*
 * Paged request for feature information. It adds no fields of its own to the page index, page size
 * and keyword handled by FindPagedCollectionRequest. It is sent with the FindFeatureInfoes tag,
 * and Convert checks that tag before wrapping a received message.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class FindFeatureInfoesRequest : FindPagedCollectionRequest
    {
        public FindFeatureInfoesRequest(int pageIndex, int pageSize, string keyword)
            : base(AdminTags.FindFeatureInfoes, pageIndex, pageSize, keyword)
        {
        }

        /// <summary>
        /// Public, so callers can skip Convert's tag check.
        /// </summary>
        public FindFeatureInfoesRequest(Message message)
            : base(message)
        {
        }

        public static FindFeatureInfoesRequest Convert(Message message)
        {
            return message.Tag != AdminTags.FindFeatureInfoes ? null : new FindFeatureInfoesRequest(message);
        }
    }
}

/*
 * Request for all provinces, carrying only the FindProvinces tag. That tag is shared with
 * FindAllProvincesResult, so FindAllProvincesResult.Convert must tell the two apart by content.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class FindAllProvincesRequest : ClientRequestMessage
    {
        public FindAllProvincesRequest()
            : base(AdminTags.FindProvinces)
        {
        }

        private FindAllProvincesRequest(Message message)
            : base(message)
        {
        }

        public static FindAllProvincesRequest Convert(Message message)
        {
            return message.Tag != AdminTags.FindProvinces ? null : new FindAllProvincesRequest(message);
        }
    }
}

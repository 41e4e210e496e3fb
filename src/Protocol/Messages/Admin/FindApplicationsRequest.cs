/*
 * Request for all applications that carries only the FindApplications tag, which
 * FindApplicationsResult also uses. Convert rebuilds it from a received message or returns null
 * when the tag differs.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class FindApplicationsRequest : ClientRequestMessage
    {
        public FindApplicationsRequest()
            : base(AdminTags.FindApplications)
        {
        }

        private FindApplicationsRequest(Message message)
            : base(message)
        {
        }

        public static FindApplicationsRequest Convert(Message message)
        {
            return message.Tag != AdminTags.FindApplications ? null : new FindApplicationsRequest(message);
        }
    }
}

/*
 * Marks the reply to a new-organization request: it carries only its tag and adds no elements of
 * its own. Convert wraps a received message only when its tag is NewOrganizationResult.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    class NewOrganizationResult : DictionaryMessage
    {
        public NewOrganizationResult() : base(AdminTags.NewOrganizationResult)
        {
        }

        public NewOrganizationResult(Message message)
            : base(message)
        {
        }

        public static NewOrganizationResult Convert(Message message)
        {
            return message.Tag != AdminTags.NewOrganizationResult ? null : new NewOrganizationResult(message);
        }
    }
}

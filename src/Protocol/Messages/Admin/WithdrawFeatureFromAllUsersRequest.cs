/*
 * Asks to withdraw one feature from all users on behalf of an administrator, sending both ids as
 * string elements.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    class WithdrawFeatureFromAllUsersRequest : ClientRequestMessage
    {
        /// <summary>
        /// These are public mutable fields, not get-only properties. Assigning them after
        /// construction does not change the elements already added, so the sent message keeps the
        /// original values.
        /// </summary>
        public string AdminId;
        public string FeatureId;

        public WithdrawFeatureFromAllUsersRequest(string adminId, string featureId) : base(AdminTags.WithdrawFeatureFromAllUsersRequest)
        {
            AdminId = adminId;
            FeatureId = featureId;

            AddMessage(AdminTags.AdminId, new StringElement(adminId));
            // The feature id travels under the ApplicationId tag, and the parsing constructor
            // reads FeatureId back from that tag.
            AddMessage(AdminTags.ApplicationId, new StringElement(featureId));
        }

        WithdrawFeatureFromAllUsersRequest(Message message) : base(message)
        {
            AdminId = GetElement<StringElement>(AdminTags.AdminId).Value;
            FeatureId = GetElement<StringElement>(AdminTags.ApplicationId).Value;
        }

        /// <summary>
        /// Convert returns null for any other tag, and the private parsing constructor is reached
        /// only through it.
        /// </summary>
        public static WithdrawFeatureFromAllUsersRequest Convert(Message message)
        {
            return message.Tag == AdminTags.WithdrawFeatureFromAllUsersRequest ? new WithdrawFeatureFromAllUsersRequest(message) : null;
        }
    }
}

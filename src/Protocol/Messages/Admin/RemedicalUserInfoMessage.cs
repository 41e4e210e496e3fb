/*
 * Carries a user type and a permission number as two integer elements under the RemedicalUser tag.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{

    internal class RemedicalUserInfoMessage : DictionaryMessage
    {
        public UserTypes UserType { get; }
        public int UserPermission { get; }

        public RemedicalUserInfoMessage(UserTypes userType, int userPermission) : base(AdminTags.RemedicalUser)
        {
            UserType = userType;
            UserPermission = userPermission;
            // The enum is stored as its integer value. Reading casts the integer back to
            // UserTypes, and C# performs that cast unchecked, so a number with no matching member
            // still yields a UserTypes value.
            AddMessage(AdminTags.UserType, new IntegerElement((int)userType));
            AddMessage(AdminTags.UserPermission, new IntegerElement(userPermission));
        }

        RemedicalUserInfoMessage(Message message) : base(message)
        {
            UserType = (UserTypes)GetElement<IntegerElement>(AdminTags.UserType).Value;
            UserPermission = GetElement<IntegerElement>(AdminTags.UserPermission).Value;
        }

        public static RemedicalUserInfoMessage Convert(Message message)
        {
            if (message.Tag != AdminTags.RemedicalUser)
                return null;
            return new RemedicalUserInfoMessage(message);
        }
    }
}

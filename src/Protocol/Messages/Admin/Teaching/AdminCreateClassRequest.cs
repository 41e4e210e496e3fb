/*
 * Builds and reads the request to create a class with a name, description, teacher id and admin
 * id. Each value is held in a get-only property and written as a StringElement under its own tag.
 * The private constructor reads the four tags back, and Convert selects it only when the message
 * tag is AdminCreateClassRequest.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin.Teaching
{
    class AdminCreateClassRequest : ClientRequestMessage
    {
        public string Name { get; }

        public string Description { get; }

        public string TeacherId { get; }

        public string AdminId { get; }

        public AdminCreateClassRequest(string name, string description, string teacherId, string adminId)
            : base(AdminTags.AdminCreateClassRequest)
        {
            Name = name;
            Description = description;
            TeacherId = teacherId;
            AdminId = adminId;
            AddMessage(AdminTags.Name, new StringElement(Name));
            AddMessage(AdminTags.Description, new StringElement(Description));
            AddMessage(AdminTags.TeacherId, new StringElement(TeacherId));
            AddMessage(AdminTags.AdminId, new StringElement(AdminId));
        }

        /// <summary>
        /// Private, so decoding goes through Convert; it expects all four string tags to be
        /// present.
        /// </summary>
        AdminCreateClassRequest(Message message)
            : base(message)
        {
            Name = GetElement<StringElement>(AdminTags.Name).Value;
            Description = GetElement<StringElement>(AdminTags.Description).Value;
            TeacherId = GetElement<StringElement>(AdminTags.TeacherId).Value;
            AdminId = GetElement<StringElement>(AdminTags.AdminId).Value;
        }

        public static AdminCreateClassRequest Convert(Message message)
        {
            // Gives null for any other tag, so a caller must check the result before use.
            return message.Tag == AdminTags.AdminCreateClassRequest
                ? new AdminCreateClassRequest(message)
                : null;
        }
    }
}

/*
 * Carries an owner's id and name as two string elements under the OwnerInfo tag, written by the
 * public constructor and read back by the private one that Convert calls.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class OwnerInfoMessage : DictionaryMessage
    {
        public string Id { get;  }
        public string Name { get; }

        public OwnerInfoMessage(string id, string name) : base(AdminTags.OwnerInfo)
        {
            Id = id;
            Name = name;
            AddMessage(AdminTags.ID, new StringElement(id));
            AddMessage(AdminTags.Name, new StringElement(name));
        }

        OwnerInfoMessage(Message message): base(message)
        {
            Id = GetElement<StringElement>(AdminTags.ID).Value;
            Name = GetElement<StringElement>(AdminTags.Name).Value;
        }

        /// <summary>
        /// Returns null rather than throwing when the tag differs, so the caller must check the
        /// result.
        /// </summary>
        public static OwnerInfoMessage Convert(Message message)
        {
            if (message.Tag != AdminTags.OwnerInfo)
                return null;
            return new OwnerInfoMessage(message);
        }

    }

}

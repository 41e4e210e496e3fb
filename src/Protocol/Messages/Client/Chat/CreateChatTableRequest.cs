using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Chat
{
    /// <summary>
    /// Asks for a chat table of the given members; the server answers with a ChatTableMessage,
    /// or UsersIsNotFriendsResult when a member is not a friend of the sender.
    /// </summary>
    public class CreateChatTableRequest : ClientRequestMessage
    {
        public IReadOnlyList<string> MemberIds { get; }

        public CreateChatTableRequest(IEnumerable<string> memberIds) : base(ChatTags.CreateChatTable)
        {
            MemberIds = memberIds.ToList();
            var members = new ListElement();
            foreach (var memberId in MemberIds)
            {
                members.AddMessage(ChatTags.ChatMemberId, new StringElement(memberId));
            }
            AddMessage(ChatTags.ChatMemberIds, members);
        }

        private CreateChatTableRequest(Message message) : base(message)
        {
            MemberIds = GetElement<ListElement>(ChatTags.ChatMemberIds).Value.Select(m => ((StringElement)m.Element).Value).ToList();
        }

        public new static CreateChatTableRequest Convert(Message message)
        {
            if (message.Tag != ChatTags.CreateChatTable)
            {
                return null;
            }
            return new CreateChatTableRequest(message);
        }
    }
}

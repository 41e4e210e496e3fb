/*
 * Describes one chat member: id, name, nickname and a small avatar carried as a byte buffer.
 * ChatTableMessage adds these as entries in its member list and reads them back through Convert,
 * so this type is both a standalone message and a nested entry.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Chat
{
	using Alsaren.IUS.Common.IO;
	using Alsaren.IUS.Common.Transfer;

	internal class ChatMemberMessage : DictionaryMessage
    {
        public string MemberId { get; }

        public string MemberName { get; }

        public string MemberNickName { get; }

        public byte[] SmallAvatar { get; }

        public ChatMemberMessage(string memberId, string memberName, string memberNickName, byte[] smallAvatar)
            : base(ChatTags.ChatMember)
        {
            MemberId = memberId;
            MemberName = memberName;
            MemberNickName = memberNickName;
            // A null avatar becomes an empty array so the buffer element always has bytes. A
            // member sent with a null avatar therefore decodes with a zero-length SmallAvatar, not
            // null.
            SmallAvatar = smallAvatar ?? new byte[0];

            AddMessage(ChatTags.ChatMemberNickName, new StringElement(MemberNickName));
            AddMessage(ChatTags.ChatMemberId, new StringElement(memberId));
            AddMessage(ChatTags.ChatMemberName, new StringElement(memberName));
            AddMessage(ChatTags.SmallAvatar, new BufferElement(new ByteBuffer(SmallAvatar)));
        }

        private ChatMemberMessage(Message message)
            : base(message)
        {
            // The avatar bytes are taken from the received buffer through GetBytes.
            SmallAvatar = GetElement<BufferElement>(ChatTags.SmallAvatar).Value.GetBytes();
            MemberId = GetElement<StringElement>(ChatTags.ChatMemberId).Value;
            MemberName = GetElement<StringElement>(ChatTags.ChatMemberName).Value;
            MemberNickName = GetElement<StringElement>(ChatTags.ChatMemberNickName).Value;
        }

        /// <summary>
        /// Returns null for a non-ChatMember tag, and ChatTableMessage.Members passes every list
        /// entry through here.
        /// </summary>
        public static ChatMemberMessage Convert(Message message)
        {
            if (message.Tag != ChatTags.ChatMember)
            {
                return null;
            }

            return new ChatMemberMessage(message);
        }
    }
}

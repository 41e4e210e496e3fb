/*
 * Carries the notice that a member was added to a table: the table id plus the member's id, name
 * and nickname, each stored as a string element under its own chat tag. The public constructor
 * fills both the properties and the element dictionary. The private constructor rebuilds the
 * properties from a received message and is reached only through Convert.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Chat
{
	using Alsaren.IUS.Common.Transfer;

	// 通知成員 增加 Table
	internal class AddTableMemberNotification : DictionaryMessage
    {
        public string TableId { get; }

        public string MemberId { get; }

        public string MemberName { get; }

        public string MemberNickName { get; }

        public AddTableMemberNotification(string tableId, string memberId, string memberName, string memberNickName) : base(ChatTags.AddedTableMemberNotification)
        {
            TableId = tableId;
            MemberId = memberId;
            MemberName = memberName;
            MemberNickName = memberNickName;

            AddMessage(ChatTags.TableId, new StringElement(tableId));
            AddMessage(ChatTags.ChatMemberId, new StringElement(memberId));
            AddMessage(ChatTags.ChatMemberName, new StringElement(memberName));
            AddMessage(ChatTags.ChatMemberNickName, new StringElement(memberNickName));   
        }

        /// <summary>
        /// Expects the message to hold all four tags written by the public constructor, because
        /// Convert checks only the message tag and not its contents.
        /// </summary>
        private AddTableMemberNotification(Message message) : base(message)
        {
            TableId = GetElement<StringElement>(ChatTags.TableId).Value;
            MemberId = GetElement<StringElement>(ChatTags.ChatMemberId).Value;
            MemberName = GetElement<StringElement>(ChatTags.ChatMemberName).Value;
            MemberNickName = GetElement<StringElement>(ChatTags.ChatMemberNickName).Value;
        }

        /// <summary>
        /// Returns null for any other tag instead of throwing, so a message can be tested against
        /// this type.
        /// </summary>
        public static AddTableMemberNotification Convert(Message message)
        {
            if (message.Tag != ChatTags.AddedTableMemberNotification)
            {
                return null;
            }

            return new AddTableMemberNotification(message);
        }
    }
}

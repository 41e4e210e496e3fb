/*
 * Describes a chat table: its id, name, master id, group and course flags, and a nested list of
 * ChatMemberMessage entries. The member list is kept as the ListElement itself, which both
 * constructors set. Members decodes that element on every read, and MasterName searches the
 * decoded members for the master.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Chat
{
    using System.Collections.Generic;
    using System.Linq;

    using Alsaren.IUS.Common.Transfer;

	internal class ChatTableMessage : DictionaryMessage
    {
        /// <summary>
        /// Shared by both constructors and read by Members. In the public constructor it is the
        /// same object added under ChatMembers.
        /// </summary>
        private readonly ListElement _membersElement;

        public string TableId { get; }

        public string TableName { get; }

        public string MasterId { get; }

        /// <summary>
        /// First throws InvalidOperationException when no member's id equals MasterId; for example,
        /// MasterId "a" with members "b" and "c" throws. Each call also decodes the whole member
        /// list again.
        /// </summary>
        public string MasterName => Members.First(x => x.MemberId == MasterId).MemberName;

        public bool IsGroup { get; }

        public bool IsCourse { get; }

        public IReadOnlyList<ChatMemberMessage> Members
        {
            get
            {
                // Builds a new list on each access by converting every entry. An entry whose tag
                // isn't ChatMember comes back as null.
                return _membersElement.Value.Select(ChatMemberMessage.Convert).ToList();
            }
        }

        public ChatTableMessage(string tableId, string tableName, string masterId, bool isGroup, IEnumerable<ChatMemberMessage> members, bool isCourse) : base(ChatTags.ChatTableMessage)
        {
            TableId = tableId;
            TableName = tableName;
            MasterId = masterId;
            IsGroup = isGroup;
            
            _membersElement = new ListElement();
            // The members sequence is enumerated once here. An empty sequence still sends an empty
            // list under ChatMembers.
            foreach (var member in members)
            {
                _membersElement.AddMessage(member);
            }

            IsCourse = isCourse;

            AddMessage(ChatTags.TableId, new StringElement(tableId));
            AddMessage(ChatTags.TableName, new StringElement(tableName));
            AddMessage(ChatTags.TableMasterId, new StringElement(masterId));
            AddMessage(ChatTags.ChatMembers, _membersElement);
            AddMessage(ChatTags.IsGroup, new BoolElement(IsGroup));
            AddMessage(ChatTags.IsCourse, new BoolElement(IsCourse));
        }

        private ChatTableMessage(Message message) : base(message)
        {
            TableId = GetElement<StringElement>(ChatTags.TableId).Value;
            TableName = GetElement<StringElement>(ChatTags.TableName).Value;
            MasterId = GetElement<StringElement>(ChatTags.TableMasterId).Value;
            // Keeps the received list element without decoding it; decoding happens only when
            // Members is read.
            _membersElement = GetElement<ListElement>(ChatTags.ChatMembers);
            IsGroup = GetElement<BoolElement>(ChatTags.IsGroup).Value;
            IsCourse = GetElement<BoolElement>(ChatTags.IsCourse).Value;
        }

        public static ChatTableMessage Convert(Message message)
        {
            if (message.Tag != ChatTags.ChatTableMessage)
            {
                return null;
            }

            return new ChatTableMessage(message);
        }
    }
}

/*
 * Reply listing the ids of users who are not friends. The ids are sent as a ListElement of
 * StringElement entries keyed ChatTags.ChatMemberId, and the list is stored under
 * ChatTags.MessageIds. The reading constructor looks up that same MessageIds key, so both sides
 * must use it.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.Chat;

namespace Alsaren.miviVel.Protocol.Messages.Client.Chat
{
    internal class UsersIsNotFriendsResult : DictionaryMessage
    {
        public IEnumerable<string> NotFriendIds { get; }
        public UsersIsNotFriendsResult(IEnumerable<string> userIds) : base(ChatTags.UsersIsNotFriendsResult)
        {
            // ToArray enumerates the input once and fixes its contents; the loop below walks this
            // copy, not the caller's sequence.
            this.NotFriendIds = userIds.ToArray();
            var listMessage = new ListElement();
            foreach (var userId in this.NotFriendIds)
            {
                listMessage.AddMessage(ChatTags.ChatMemberId, new StringElement(userId));
            }

            this.AddMessage(ChatTags.MessageIds, listMessage);
        }

        public UsersIsNotFriendsResult(Message message) : base(message)
        {
            // Each entry's element is cast to StringElement, so an entry of any other element type
            // throws InvalidCastException.
            this.NotFriendIds = this.GetElement<ListElement>(ChatTags.MessageIds).Value.Select(x => ((StringElement)x.Element).Value).ToArray();
        } 

        public static UsersIsNotFriendsResult Convert(Message message)
        {
            if (message.Tag != ChatTags.UsersIsNotFriendsResult)
            {
                return null;
            }

            return new UsersIsNotFriendsResult(message);
        }
    }
}

/*
 * Sends one search string under the SearchString key to ask for user info. The Message constructor
 * reads that key back, and Convert checks the tag first, returning null for anything but
 * GetUsersInfoRequest.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Account
{
    internal class GetUsersInfoRequest : ClientRequestMessage
    {
        public string SearchStr { get; }

        public GetUsersInfoRequest(string searchStr) : base (AccountTags.GetUsersInfoRequest )
        {
            SearchStr = searchStr;
            AddMessage(AccountTags.SearchString, new StringElement(searchStr));
        }

        public GetUsersInfoRequest(Message message) : base(message)
        {
            SearchStr = GetElement<StringElement>(AccountTags.SearchString).Value;
        }

        public static GetUsersInfoRequest Convert(Message message)
        {
            if (message.Tag != AccountTags.GetUsersInfoRequest)
                return null;

            return new GetUsersInfoRequest(message);
        }
    }
}

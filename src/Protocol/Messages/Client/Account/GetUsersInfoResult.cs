/*
 * Returns search results as a list of ApplicationInfoMessage items stored under the
 * SearchUsersMessage key. The value constructor adds each item to one ListElement. The decoding
 * constructor maps every list entry through ApplicationInfoMessage.Convert into an array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Account
{
    internal class GetUsersInfoResult : DictionaryMessage
    {
        public IEnumerable<ApplicationInfoMessage> Users { get; }

        public GetUsersInfoResult(IEnumerable<ApplicationInfoMessage> users) : base(AccountTags.GetUsersInfoResult)
        {
            var us = users.ToList();
            var ussListElement = new ListElement();
            foreach (var u in us)
            {
                ussListElement.AddMessage(u);
            }
            Users = users;
            AddMessage(AccountTags.SearchUsersMessage, ussListElement);
        }
        
        public GetUsersInfoResult(Message message) : base(message)
        {
            // Entries whose tag is not ApplicationInfoMessage come back from Convert as null, so
            // Users can hold null items.
            Users = GetElement<ListElement>(AccountTags.SearchUsersMessage).Value.Select(ApplicationInfoMessage.Convert).ToArray();
        }

        public static GetUsersInfoResult Convert(Message message)
        {
            if (message.Tag != AccountTags.GetUsersInfoResult)
                return null;

            return new GetUsersInfoResult(message);
        }
    }
}

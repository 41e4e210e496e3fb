/*
 * Reply carrying a list of application info messages under the ApplicationInfoMessages tag. When
 * built locally, the field starts as a new ListElement that the constructor registers, and
 * AddApplication appends entries to it. When parsed through Convert, the field is replaced by the
 * list element read from the message.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Account
{
    internal class FindUserExtentionInfoResult : DictionaryMessage
    {
        private readonly ListElement _applications = new ListElement();

        public IReadOnlyList<ApplicationInfoMessage> ApplicationMessages
        {
            // Each read converts the stored entries anew and drops any that
            // ApplicationInfoMessage.Convert returns as null, so the count can be smaller than the
            // raw list.
            get { return _applications.Value.Select(ApplicationInfoMessage.Convert).Where(application => application != null).ToList(); }
        }

        public FindUserExtentionInfoResult() : base(AccountTags.FindUserExtentionInfoResult)
        {
            AddMessage(AccountTags.ApplicationInfoMessages, _applications);
        }

        private FindUserExtentionInfoResult(Message message):base(message)
        {
            _applications = GetElement<ListElement>(AccountTags.ApplicationInfoMessages);
        }

        public void AddApplication(ApplicationInfoMessage application)
        {
            _applications.AddMessage(application);
        }

        public static FindUserExtentionInfoResult Convert(Message message)
        {
            if (message.Tag != AccountTags.FindUserExtentionInfoResult)
            {
                return null;
            }

            return new FindUserExtentionInfoResult(message);
        }
    }
}

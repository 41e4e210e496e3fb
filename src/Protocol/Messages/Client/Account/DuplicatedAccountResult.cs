/*
 * Signals a duplicated account with no payload, so the message tag is its only content. Convert
 * returns a new instance only when the tag is DuplicatedAccountResult and null otherwise.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Account
{
    internal class DuplicatedAccountResult : DictionaryMessage
    {
        public DuplicatedAccountResult() : base(AccountTags.DuplicatedAccountResult)
        {
        }

        public DuplicatedAccountResult(Message message) : base(message)
        {
        }

        public static DuplicatedAccountResult Convert(Message message)
        {
            if (message.Tag != AccountTags.DuplicatedAccountResult)
                return null;

            return new DuplicatedAccountResult(message);
        }
    }
}

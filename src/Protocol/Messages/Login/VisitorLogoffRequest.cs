/*
 * Carries a visitor log-off as an account id and a login source, written as two elements on build
 * and read back on decode.
 */
using System;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Login
{
    class VisitorLogoffRequest : ClientRequestMessage
    {
        public string AccountId { get; }
        public LoginSource Source { get; }

        public VisitorLogoffRequest(string accountId, LoginSource source)
            : base(LoginTags.VisitorLogoffRequest)
        {
            AccountId = accountId;
            // Each property is set and then written at once; decoding reads both elements by tag,
            // not by position.
            AddMessage(LoginTags.AccountId, new StringElement(AccountId));
            Source = source;
            AddMessage(LoginTags.LoginSource, new IntegerElement((int)Source));
        }

        private VisitorLogoffRequest(Message message)
            : base(message)
        {
            AccountId = GetElement<StringElement>(LoginTags.AccountId).Value;
            Source = (LoginSource)GetElement<IntegerElement>(LoginTags.LoginSource).Value;
        }

        public new static VisitorLogoffRequest Convert(Message message)
        {
            // Any message with another tag gives null.
            if (message.Tag == LoginTags.VisitorLogoffRequest)
            {
                return new VisitorLogoffRequest(message);
            }

            return null;
        }
    }
}

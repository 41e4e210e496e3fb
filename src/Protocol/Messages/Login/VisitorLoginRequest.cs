/*
 * Asks for a visitor login from a given source, optionally carrying an account id and session id,
 * and decodes those three values from a VisitorLoginRequest message.
 */
using System;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Login
{
    class VisitorLoginRequest : ClientRequestMessage
    {
        public string AccountId { get; }
        public string SessionId { get; }
        public LoginSource Source { get; }

        /// <summary>
        /// Account and session ids default to empty strings and their elements are written even
        /// then, so a request built here always carries both elements, which the decoding
        /// constructor reads without checking.
        /// </summary>
        public VisitorLoginRequest(LoginSource source, string accountId = "", string sessionId = "")
            : base(LoginTags.VisitorLoginRequest)
        {
            Source = source;
            AccountId = accountId;
            SessionId = sessionId;

            var sourceElement = new IntegerElement((int)Source);
            var accountIdElement = new StringElement(AccountId);
            var sessionIdElement = new StringElement(SessionId);

            AddMessage(LoginTags.LoginSource, sourceElement);
            AddMessage(LoginTags.AccountId, accountIdElement);
            AddMessage(LoginTags.AccountSessionId, sessionIdElement);
        }

        private VisitorLoginRequest(Message message)
            : base(message)
        {
            Source = (LoginSource)GetElement<IntegerElement>(LoginTags.LoginSource).Value;
            AccountId = GetElement<StringElement>(LoginTags.AccountId).Value;
            SessionId = GetElement<StringElement>(LoginTags.AccountSessionId).Value;
        }

        /// <summary>
        /// Tests for the matching tag first and returns null otherwise.
        /// </summary>
        public new static VisitorLoginRequest Convert(Message message)
        {
            if (message.Tag == LoginTags.VisitorLoginRequest)
            {
                return new VisitorLoginRequest(message);
            }

            return null;
        }
    }
}

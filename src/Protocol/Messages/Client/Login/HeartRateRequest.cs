/*
 * Builds and reads a request tagged LoginTags.Hartrate whose only payload is the account session
 * id, stored as a string element under LoginTags.AccountSessionId.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Login
{
    class HeartRateRequest : ClientRequestMessage
    {
        public string AccountSessionId { get; }
        public HeartRateRequest(string accountSessionId)
            : base(LoginTags.Hartrate)
        {
            AccountSessionId = accountSessionId;
            #region accountSessionId
            var accountSessionIdElement = new StringElement(accountSessionId);
            AddMessage(LoginTags.AccountSessionId, accountSessionIdElement);
            #endregion
        }
        /// <summary>
        /// Private, so received messages reach it only through Convert, which returns null for any
        /// other tag instead of decoding.
        /// </summary>
        private HeartRateRequest(Message message)
            : base(message)
        {
            AccountSessionId = GetElement<StringElement>(LoginTags.AccountSessionId).Value;

        }

        public static HeartRateRequest Convert(Message message)
        {
            if (message.Tag != LoginTags.Hartrate)
                return null;
            return new HeartRateRequest(message);
        }

    }
}

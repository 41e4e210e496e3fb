/*
 * Reports a scan login tied to a unique code, carrying the code, account id and name, session id
 * and login status. Building adds five elements and decoding reads the same five tags, so a field
 * added on one side must be added on the other.
 */
using System;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Login
{
    public class ScanSuccessNotification : DictionaryMessage
    {
        public string UniqueCode { get; }
        public string AccountId { get; }
        public string AccountName { get; }
        public string AccountSessionId { get; }
        public LoginStatus Status { get; }

        /// <summary>
        /// Each property is set before its element is made, so the elements hold the same values
        /// the properties expose.
        /// </summary>
        public ScanSuccessNotification(string uniqueCode, string accountId, string accountName, string accountSessionId, LoginStatus status)
            : base(LoginTags.ScanSuccessNotification)
        {
            UniqueCode = uniqueCode;
            AccountId = accountId;
            AccountName = accountName;
            AccountSessionId = accountSessionId;
            Status = status;

            var uniqueCodeElement = new StringElement(UniqueCode);
            AddMessage(LoginTags.UniqueCode, uniqueCodeElement);
            var accountIdElement = new StringElement(AccountId);
            AddMessage(LoginTags.AccountId, accountIdElement);
            var accountNameElement = new StringElement(AccountName);
            AddMessage(LoginTags.AccountName, accountNameElement);
            var sessionIdElement = new StringElement(AccountSessionId);
            AddMessage(LoginTags.AccountSessionId, sessionIdElement);
            // Status is converted to int for the wire and back to LoginStatus on decode, so both
            // ends must share its numbering.
            var statusElement = new IntegerElement((int)Status);
            AddMessage(LoginTags.LoginStatus, statusElement);
        }

        private ScanSuccessNotification(Message message)
            : base(message)
        {
            UniqueCode = GetElement<StringElement>(LoginTags.UniqueCode).Value;
            AccountId = GetElement<StringElement>(LoginTags.AccountId).Value;
            AccountName = GetElement<StringElement>(LoginTags.AccountName).Value;
            AccountSessionId = GetElement<StringElement>(LoginTags.AccountSessionId).Value;
            Status = (LoginStatus)GetElement<IntegerElement>(LoginTags.LoginStatus).Value;
        }

        /// <summary>
        /// Returns null when the tag is not ScanSuccessNotification.
        /// </summary>
        public new static ScanSuccessNotification Convert(Message message)
        {
            if (message.Tag != LoginTags.ScanSuccessNotification)
            {
                return null;
            }

            return new ScanSuccessNotification(message);
        }
    }
}

/*
 * Returns the outcome of a verify code check as a single RegistAccountStatus. It is sent as an
 * integer element and cast back to the enum when a message tagged CheckVerifyCodeResult is
 * converted.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.RegisterAccount
{
    class CheckVerifyCodeResult : DictionaryMessage
    {
        public CheckVerifyCodeResult(RegistAccountStatus registAccountStatus) : base(RegisterAccountTags.CheckVerifyCodeResult)
        {
            RegistAccountStatus = registAccountStatus;
            AddMessage(RegisterAccountTags.RegistAccountStatus, new IntegerElement((int)registAccountStatus));
        }

        private CheckVerifyCodeResult(Message message) : base(message)
        {
            RegistAccountStatus = (RegistAccountStatus)(GetElement<IntegerElement>(RegisterAccountTags.RegistAccountStatus).Value);
        }

        public RegistAccountStatus RegistAccountStatus { get; }

        /// <summary>
        /// Yields null for any other tag rather than throwing, so callers must test the result.
        /// </summary>
        public static CheckVerifyCodeResult Convert(Message message)
        {
            if (message.Tag != RegisterAccountTags.CheckVerifyCodeResult)
                return null;

            return new CheckVerifyCodeResult(message);
        }
    }
}

/*
 * Sends the outcome of an account registration as a RegistAccountStatus. The value is stored as an
 * integer element and cast back to the enum when a message with the RegisterAccountResult tag is
 * converted.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.RegisterAccount
{
    public class RegistAccountResult : DictionaryMessage
    {
        public RegistAccountResult(RegistAccountStatus registAccountStatus) : base(RegisterAccountTags.RegisterAccountResult)
        {
            RegistAccountStatus = registAccountStatus;
            AddMessage(RegisterAccountTags.RegistAccountStatus, new IntegerElement((int)registAccountStatus));
        }

        private RegistAccountResult(Message message) : base(message)
        {
            // The cast does not validate, so numbers outside the enum come through as undefined
            // values.
            RegistAccountStatus = (RegistAccountStatus)(GetElement<IntegerElement>(RegisterAccountTags.RegistAccountStatus).Value);
        }

        public RegistAccountStatus RegistAccountStatus { get; }

        public static RegistAccountResult Convert(Message message)
        {
            if (message.Tag != RegisterAccountTags.RegisterAccountResult)
                return null;

            return new RegistAccountResult(message);
        }
    }
}

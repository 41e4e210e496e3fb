/*
 * Reports the result of a password recovery as one RecoverPasswordStatus. It is written as an
 * integer element and restored by a cast when Convert sees the RecoverPasswordResult tag; other
 * tags give null.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.RegisterAccount
{
    class RecoverPasswordResult : DictionaryMessage
    {
        public RecoverPasswordStatus RecoverPasswordStatus { get; }

        public RecoverPasswordResult(RecoverPasswordStatus recoverPasswordStatus)
            : base(RegisterAccountTags.RecoverPasswordResult)
        {
            RecoverPasswordStatus = recoverPasswordStatus;
            AddMessage(RegisterAccountTags.RecoverPasswordStatus, new IntegerElement((int)RecoverPasswordStatus));
        }

        /// <summary>
        /// Private, so a received message becomes this type only after Convert has checked its tag.
        /// </summary>
        private RecoverPasswordResult(Message message) : base(message)
        {
            RecoverPasswordStatus = (RecoverPasswordStatus)(GetElement<IntegerElement>(RegisterAccountTags.RecoverPasswordStatus).Value);
        }

        public static RecoverPasswordResult Convert(Message message)
        {
            if (message.Tag == RegisterAccountTags.RecoverPasswordResult)
                return new RecoverPasswordResult(message);

            return null;
        }
    }
}

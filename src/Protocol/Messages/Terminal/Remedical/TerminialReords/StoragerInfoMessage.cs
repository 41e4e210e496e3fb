using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Terminal.Remedical.TerminialReords
{
    /// <summary>
    /// The storage server that a terminal uploads the files of a new record to.
    /// </summary>
    class StoragerInfoMessage : DictionaryMessage
    {
        private StoragerInfoMessage(Message message) : base(message)
        {
        }

        /// <summary>
        /// Returns null unless the tag is StoragerInfo.
        /// </summary>
        public static StoragerInfoMessage Convert(Message message)
        {
            return message.Tag != TerminalTags.StoragerInfo ? null : new StoragerInfoMessage(message);
        }
    }
}

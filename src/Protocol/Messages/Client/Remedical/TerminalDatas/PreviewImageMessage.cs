using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminalDatas
{
    /// <summary>
    /// The preview image of one terminal data.
    /// </summary>
    internal class PreviewImageMessage : DictionaryMessage
    {
        private PreviewImageMessage(Message message)
            : base(message)
        {
        }

        /// <summary>
        /// Returns null unless the tag is PreviewImage.
        /// </summary>
        public static PreviewImageMessage Convert(Message message)
        {
            return message.Tag != RemedicalTags.PreviewImage ? null : new PreviewImageMessage(message);
        }
    }
}

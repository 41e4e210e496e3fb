using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminalDatas
{
    /// <summary>
    /// The preview image of one terminal data.
    /// </summary>
    internal class PreviewImageMessage : DictionaryMessage
    {
        public string TerminalDataId { get; }

        public byte[] ImageData { get; }

        public PreviewImageMessage(string terminalDataId, byte[] imageData)
            : base(RemedicalTags.PreviewImage)
        {
            TerminalDataId = terminalDataId;
            ImageData = imageData;
            AddMessage(RemedicalTags.TerminalDataId, new StringElement(terminalDataId));
            AddMessage(RemedicalTags.PreviewImageData, new BufferElement(new ByteBuffer(imageData)));
        }

        private PreviewImageMessage(Message message)
            : base(message)
        {
            TerminalDataId = GetElement<StringElement>(RemedicalTags.TerminalDataId).Value;
            ImageData = GetElement<BufferElement>(RemedicalTags.PreviewImageData).Value.GetBytes();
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

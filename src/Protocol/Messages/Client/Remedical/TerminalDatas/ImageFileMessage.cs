/*
 * Holds one stored file of an exam image: its id, storage token and quality, written under
 * TerminalDataFileId, FileName and ImageQuality. ImageDataMessage runs Convert on each entry of
 * its file list, so an entry with another tag comes back as null rather than throwing.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminalDatas
{
    /// <summary>
    /// One stored file of an exam image, in one quality.
    /// </summary>
    internal class ImageFileMessage : DictionaryMessage
    {
        public string Id { get; }

        /// <summary>
        /// The storage token of the file.
        /// </summary>
        public string FileName { get; }

        public ImageQuality ImageQuality { get; }

        public ImageFileMessage(string id, string fileName, ImageQuality imageQuality)
            : base(RemedicalTags.TerminalDataFile)
        {
            Id = id;
            FileName = fileName;
            ImageQuality = imageQuality;
            AddMessage(RemedicalTags.TerminalDataFileId, new StringElement(id));
            AddMessage(RemedicalTags.FileName, new StringElement(fileName));
            // Quality goes out as its integer value. The reading constructor casts that integer
            // straight back to ImageQuality without a range check, so any integer is accepted.
            AddMessage(RemedicalTags.ImageQuality, new IntegerElement((int)imageQuality));
        }

        private ImageFileMessage(Message message)
            : base(message)
        {
            Id = GetElement<StringElement>(RemedicalTags.TerminalDataFileId).Value;
            FileName = GetElement<StringElement>(RemedicalTags.FileName).Value;
            ImageQuality = (ImageQuality)GetElement<IntegerElement>(RemedicalTags.ImageQuality).Value;
        }

        /// <summary>
        /// Returns null unless the tag is TerminalDataFile.
        /// </summary>
        public static ImageFileMessage Convert(Message message)
        {
            return message.Tag != RemedicalTags.TerminalDataFile ? null : new ImageFileMessage(message);
        }
    }
}

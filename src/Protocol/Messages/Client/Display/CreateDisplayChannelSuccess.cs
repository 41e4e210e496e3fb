/*
 * Replies after a display channel is created, carrying the channel id, an image count and a
 * basic-data buffer. The buffer is stored as the IBuffer passed in and is read back from its
 * buffer element when decoding. Unlike the request types, the decoding constructor is public, so
 * calling it directly skips the tag check in Convert.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Display
{
    using Alsaren.IUS.Common.IO;
    using Alsaren.IUS.Common.Transfer;

	public class CreateDisplayChannelSuccess : DictionaryMessage
    {
        public string ChannelId { get; }

        public IBuffer BasicData { get; }

        public int ImageCount { get; }

        /// <summary>
        /// The image count is sent exactly as given; this constructor does not check it against the
        /// buffer.
        /// </summary>
        public CreateDisplayChannelSuccess(string channelId, IBuffer basicData, int imageCount) : base(DisplayTags.CreateDisplayChannelSuccess)
        {
            ChannelId = channelId;
            BasicData = basicData;
            ImageCount = imageCount;

            AddMessage(DisplayTags.DisplayChannelId, new StringElement(channelId));
            AddMessage(DisplayTags.ImageCount, new IntegerElement(imageCount));
            AddMessage(DisplayTags.BasicData, new BufferElement(basicData));     
        }

        public CreateDisplayChannelSuccess(Message message) : base(message)
        {
            ChannelId = GetElement<StringElement>(DisplayTags.DisplayChannelId).Value;
            ImageCount = GetElement<IntegerElement>(DisplayTags.ImageCount).Value;
            BasicData = GetElement<BufferElement>(DisplayTags.BasicData).Value;
        }

        /// <summary>
        /// Returns null for any tag other than CreateDisplayChannelSuccess.
        /// </summary>
        public static CreateDisplayChannelSuccess Convert(Message message)
        {
            if (message.Tag == DisplayTags.CreateDisplayChannelSuccess)
            {
                return new CreateDisplayChannelSuccess(message);
            }
            return null;
        }
    }
}

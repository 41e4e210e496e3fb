/*
 * Carries the same reply as CreateDisplayChannelSuccess plus a second buffer, ExtendedData, under
 * its own tag. Both buffers are kept as the IBuffer objects passed in and are recovered from
 * buffer elements when decoding. Its decoding constructor is also public, and Convert accepts only
 * the CreateThridVidDisplayChannelSuccess tag.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Display
{
    using Alsaren.IUS.Common.IO;
    using Alsaren.IUS.Common.Transfer;

    public class CreateThridVidDisplayChannelSuccess : DictionaryMessage
    {
        public string ChannelId { get; }

        public IBuffer BasicData { get; }

        public IBuffer ExtendedData { get; }

        public int ImageCount { get; }

        /// <summary>
        /// The parameter order (basic data, extended data, count) differs from the order the
        /// elements are written in. Decoding reads each element by tag rather than by position.
        /// </summary>
        public CreateThridVidDisplayChannelSuccess(string channelId, IBuffer basicData, IBuffer extendedData, int imageCount) : base(DisplayTags.CreateThridVidDisplayChannelSuccess)
        {
            ChannelId = channelId;
            BasicData = basicData;
            ImageCount = imageCount;
            ExtendedData = extendedData;


            AddMessage(DisplayTags.DisplayChannelId, new StringElement(channelId));
            AddMessage(DisplayTags.ImageCount, new IntegerElement(imageCount));
            AddMessage(DisplayTags.BasicData, new BufferElement(basicData));
            AddMessage(DisplayTags.ExtendedData, new BufferElement(extendedData));
        }

        public CreateThridVidDisplayChannelSuccess(Message message) : base(message)
        {
            ChannelId = GetElement<StringElement>(DisplayTags.DisplayChannelId).Value;
            ImageCount = GetElement<IntegerElement>(DisplayTags.ImageCount).Value;
            BasicData = GetElement<BufferElement>(DisplayTags.BasicData).Value;
            ExtendedData = GetElement<BufferElement>(DisplayTags.ExtendedData).Value;
        }

        /// <summary>
        /// Returns null for any other tag.
        /// </summary>
        public static CreateThridVidDisplayChannelSuccess Convert(Message message)
        {
            if (message.Tag == DisplayTags.CreateThridVidDisplayChannelSuccess)
            {
                return new CreateThridVidDisplayChannelSuccess(message);
            }
            return null;
        }
    }
}

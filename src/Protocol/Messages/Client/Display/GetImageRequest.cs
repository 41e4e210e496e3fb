/*
 * Requests one image from a display channel by channel id and image index. Besides being sent
 * alone, instances are nested in GetImagesRequest, which decodes each list entry with Convert. The
 * decoding constructor has no access modifier and is therefore private, reachable only through
 * Convert.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Display
{
	using Alsaren.IUS.Common.Transfer;

	public class GetImageRequest : DictionaryMessage
    {
        public string ChannelId { get; }

        public int ImageIndex { get; }

        public GetImageRequest(string channelId, int imageIndex) : base(DisplayTags.GetImage)
        {
            ChannelId = channelId;
            ImageIndex = imageIndex;

            AddMessage(DisplayTags.DisplayChannelId, new StringElement(channelId));
            AddMessage(DisplayTags.ImageIndex, new IntegerElement(imageIndex));
        }

        GetImageRequest(Message message) : base(message)
        {
            ChannelId = GetElement<StringElement>(DisplayTags.DisplayChannelId).Value;
            ImageIndex = GetElement<IntegerElement>(DisplayTags.ImageIndex).Value;
        }

        /// <summary>
        /// Returns null for other tags, so inside GetImagesRequest such an entry becomes a null
        /// element in Requests.
        /// </summary>
        public static GetImageRequest Convert(Message message)
        {
            if (message.Tag == DisplayTags.GetImage)
            {
                return new GetImageRequest(message);
            }

            return null;
        }
    }
}

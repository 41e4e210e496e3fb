/*
 * Batches several GetImageRequest entries for one channel as a list element under Requests, next
 * to the channel id. Both constructors fill Requests by decoding that list. On the sending side
 * too, the list therefore holds instances rebuilt through GetImageRequest.Convert, not the objects
 * passed in.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Display
{
    using System.Collections.Generic;
    using System.Linq;

    using Alsaren.IUS.Common.Transfer;

	public class GetImagesRequest : DictionaryMessage
    {
        public string ChannelId { get; }

        public IReadOnlyList<GetImageRequest> Requests { get; }

        public GetImagesRequest(string channelId, IEnumerable<GetImageRequest> requests)
            : base(DisplayTags.GetImages)
        {
            ChannelId = channelId;

            var listElement = new ListElement();
            foreach (var request in requests)
            {
                listElement.AddMessage(request);
            }
            // Entries are decoded once here, in input order, and any entry whose tag isn't
            // GetImage appears as null.
            Requests = listElement.Value.Select(GetImageRequest.Convert).ToList();

            AddMessage(DisplayTags.DisplayChannelId, new StringElement(channelId));
            AddMessage(DisplayTags.Requests, listElement);
        }

        protected GetImagesRequest(Message message) : base(message)
        {
            ChannelId = GetElement<StringElement>(DisplayTags.DisplayChannelId).Value;
            // Uses the same decoding as the public constructor, so both ends expose equal lists
            // for the same entries.
            Requests = GetElement<ListElement>(DisplayTags.Requests).Value.Select(GetImageRequest.Convert).ToList();
        }

        public static GetImagesRequest Convert(Message message)
        {
            if (message.Tag == DisplayTags.GetImages)
            {
                return new GetImagesRequest(message);
            }
            return null;
        }
    }
}

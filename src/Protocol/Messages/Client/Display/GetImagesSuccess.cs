/*
 * Batches GetImageSuccess replies as a list element under Images. Each constructor computes Images
 * once by converting the list entries back through GetImageSuccess.Convert. On the sending side it
 * also holds rebuilt objects rather than the ones passed in.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Display
{
    using System.Collections.Generic;
    using System.Linq;

    using Alsaren.IUS.Common.Transfer;

	public class GetImagesSuccess : DictionaryMessage
    {
        public IReadOnlyList<GetImageSuccess> Images { get; }

        public GetImagesSuccess(IEnumerable<GetImageSuccess> images) : base(DisplayTags.GetImagesSuccess)
        {
            var element = new ListElement();
            foreach (var image in images)
            {
                element.AddMessage(image);
            }

            // Entries with a tag other than GetImageSuccess become null, and an empty input gives
            // an empty list.
            Images = element.Value.Select(GetImageSuccess.Convert).ToList();

            AddMessage(DisplayTags.Images, element);
        }

        public GetImagesSuccess(Message message) : base(message)
        {
            Images = GetElement<ListElement>(DisplayTags.Images).Value.Select(GetImageSuccess.Convert).ToList();
        }

        /// <summary>
        /// Returns null for any tag other than GetImagesSuccess.
        /// </summary>
        public static GetImagesSuccess Convert(Message message)
        {
            if (message.Tag == DisplayTags.GetImagesSuccess)
            {
                return new GetImagesSuccess(message);
            }
            return null;
        }
    }
}

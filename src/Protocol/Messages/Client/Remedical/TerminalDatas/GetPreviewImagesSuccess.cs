/*
 * Returns preview images as a list of PreviewImageMessage entries under
 * RemedicalTags.PreviewImages, tagged GetPreviewImagesSuccess. Images is derived from the written
 * list through PreviewImageMessage.Convert when building, and from the received list when
 * decoding.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminalDatas
{
    internal class GetPreviewImagesSuccess : DictionaryMessage
    {
        public IReadOnlyList<PreviewImageMessage> Images
        {
            get;
        }

        public GetPreviewImagesSuccess(IEnumerable<PreviewImageMessage> images)
          : base(RemedicalTags.GetPreviewImagesSuccess)
        {
            var imageList = new ListElement();

            foreach (var image in images)
            {
                imageList.AddMessage(image);
            }
            Images = new List<PreviewImageMessage>(imageList.Value.Select(PreviewImageMessage.Convert).ToList());
            AddMessage(RemedicalTags.PreviewImages, imageList);
        }

        /// <summary>
        /// Unlike most of these messages, the decoding constructor is public, so it can be called
        /// without the tag check that Convert performs.
        /// </summary>
        public GetPreviewImagesSuccess(IUS.Common.Transfer.Message message)
          : base(message)
        {
			Images = new List<PreviewImageMessage>(GetElement<ListElement>(RemedicalTags.PreviewImages).Value.Select(PreviewImageMessage.Convert).ToList());
        }

        public static GetPreviewImagesSuccess Convert(IUS.Common.Transfer.Message message)
        {
            return message.Tag != RemedicalTags.GetPreviewImagesSuccess ? null : new GetPreviewImagesSuccess(message);
        }
    }
}

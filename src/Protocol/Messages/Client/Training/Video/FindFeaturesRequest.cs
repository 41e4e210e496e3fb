/*
 * Encodes a request to find features by one id, sent as a string element, and decodes it back for
 * the FindFeaturesRequest tag.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training.Video
{
    public class FindFeaturesRequest : ClientRequestMessage
    {
        public string Id { get; }

        public FindFeaturesRequest(string id) : base(VideoTags.FindFeaturesRequest)
        {
            Id = id;
            AddMessage(VideoTags.Id, new StringElement(id));
        }

        protected FindFeaturesRequest(Message message) : base(message)
        {
            Id = GetElement<StringElement>(VideoTags.Id).Value;
        }

        /// <summary>
        /// Null signals a different tag, not a failed read.
        /// </summary>
        public static FindFeaturesRequest Convert(Message message)
        {
            if (message.Tag == VideoTags.FindFeaturesRequest)
                return new FindFeaturesRequest(message);
            return null;
        }
    }
}

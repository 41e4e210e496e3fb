/*
 * Encodes a request to find a video by one id, sent as a string element, and decodes it back for
 * the FindVideoRequest tag.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training.Video
{
    public class FindVideoRequest : ClientRequestMessage
    {
        public string Id { get; }

        public FindVideoRequest(string id) : base(VideoTags.FindVideoRequest)
        {
            Id = id;
            AddMessage(VideoTags.Id, new StringElement(id));
        }

        protected FindVideoRequest(Message message) : base(message)
        {
            Id = GetElement<StringElement>(VideoTags.Id).Value;
        }

        /// <summary>
        /// Any other tag yields null, so callers must check the result.
        /// </summary>
        public static FindVideoRequest Convert(Message message)
        {
            if (message.Tag == VideoTags.FindVideoRequest)
                return new FindVideoRequest(message);
            return null;
        }
    }
}

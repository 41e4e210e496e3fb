/*
 * Requests that a display channel be closed, holding only the channel id under DisplayChannelId.
 * The decoding constructor is protected so a derived type can reuse it. Convert builds an instance
 * only when the tag is CloseDisplayChannel and returns null otherwise.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Display
{
	using Alsaren.IUS.Common.Transfer;

	public class CloseDisplayChannelRequest : ClientRequestMessage
    {
        public string ChannelId { get; }

        public CloseDisplayChannelRequest(string channelId) : base(DisplayTags.CloseDisplayChannel)
        {
            ChannelId = channelId;

            AddMessage(DisplayTags.DisplayChannelId, new StringElement(channelId));
        }

        protected CloseDisplayChannelRequest(Message message) : base(message)
        {
            ChannelId = GetElement<StringElement>(DisplayTags.DisplayChannelId).Value;
        }

        public static CloseDisplayChannelRequest Convert(Message message)
        {
            if (message.Tag == DisplayTags.CloseDisplayChannel)
            {
                return new CloseDisplayChannelRequest(message);
            }

            return null;
        }
    }
}

/*
 * Describes one live video channel by id, URL and channel description, and converts it to and from
 * a tagged message. The decoding constructor is private, so received messages reach this type only
 * through Convert, which checks the tag first.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.Live
{
    public class ChannelInfoMessage: DictionaryMessage
    {
        public string Url { get; }

        public string Cid { get; }

        public ChannelDescription ChannelDescription { get; }

        public ChannelInfoMessage(string cid, string url, ChannelDescription channelDescription) :
            base(LiveVideoTags.ChannelInfoMessage)
        {
            Cid = cid;
            Url = url;
            ChannelDescription = channelDescription;
            AddMessage(LiveVideoTags.Id, new StringElement(Cid));
            AddMessage(LiveVideoTags.Url, new StringElement(Url));
            // The enum travels as its integer value and is cast back in the decoding constructor,
            // and a C# cast from an integer with no matching ChannelDescription member does not
            // throw.
            AddMessage(LiveVideoTags.ChannelDescription, new IntegerElement((int)ChannelDescription));
        }

        private ChannelInfoMessage(Message message)
            : base(message)
        {
            Cid = GetElement<StringElement>(LiveVideoTags.Id).Value;
            Url = GetElement<StringElement>(LiveVideoTags.Url).Value;
            ChannelDescription = (ChannelDescription)GetElement<IntegerElement>(LiveVideoTags.ChannelDescription).Value;
        }

        public static ChannelInfoMessage Convert(Message message)
        {
            if (message.Tag != LiveVideoTags.ChannelInfoMessage)
                return null;
            return new ChannelInfoMessage(message);
        }
    }
}

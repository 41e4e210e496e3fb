/*
 * Requests that a display channel be opened for a file token, with a VidType sent as its integer
 * value. Encoding writes the data type and then the token; decoding reads each one back by tag and
 * casts the integer to VidType. Convert returns null for any tag other than CreateDisplayChannel.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Display
{
    using Alsaren.IUS.Common.Transfer;
    using Alsaren.miviVel.Protocol.Infrastructures;

	public class CreateDisplayChannelRequest : ClientRequestMessage
    {
        public string FileToken { get; }

        public VidType DataType { get; }

        public CreateDisplayChannelRequest(VidType dataType, string token) : base(DisplayTags.CreateDisplayChannel)
        {
            DataType = dataType;
            FileToken = token;

            AddMessage(DisplayTags.DataType, new IntegerElement((int) dataType));
            AddMessage(DisplayTags.FileToken, new StringElement(token));
        }

        protected CreateDisplayChannelRequest(Message message) : base(message)
        {
            // The cast does not validate the value, so an unknown integer is kept as an unnamed
            // VidType value.
            DataType = (VidType)GetElement<IntegerElement>(DisplayTags.DataType).Value;
            FileToken = GetElement<StringElement>(DisplayTags.FileToken).Value;
        }

        public static CreateDisplayChannelRequest Convert(Message message)
        {
            if (message.Tag == DisplayTags.CreateDisplayChannel)
            {
                return new CreateDisplayChannelRequest(message);
            }
            return null;
        }
    }
}

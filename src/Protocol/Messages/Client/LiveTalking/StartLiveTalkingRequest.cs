/*
 * Asks to start live talking by wrapping a LiveTalkingMessage together with an id under ApplyId.
 * The public constructor generates that id. The private constructor keeps the id it receives, so
 * both ends see the same ApplyId for one request.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.LiveTalking
{
	using Alsaren.IUS.Common.Transfer;
	using Alsaren.IUS.Common.Utilities;

    public class StartLiveTalkingRequest : ClientRequestMessage
    {
        public string Id { get; }

        public LiveTalkingMessage LiveTalkingMessage { get; }

        public StartLiveTalkingRequest(LiveTalkingMessage liveTalkingMessage)
            : base(LiveTalkingTags.StartLiveTalkingRequest)
        {
            // A new id is made for each instance, so two requests built from the same
            // LiveTalkingMessage still differ.
            Id = IdHelper.Generate<string>();
            LiveTalkingMessage = liveTalkingMessage;

            // The nested message is added without an explicit tag. Decoding looks it up under
            // LiveTalkingTags.LiveTalkingMessage and converts it back.
            AddMessage(liveTalkingMessage);
            AddMessage(LiveTalkingTags.ApplyId, new StringElement(Id));   
        }

        StartLiveTalkingRequest(Message message)
            : base(message)
        {
            Id = GetElement<StringElement>(LiveTalkingTags.ApplyId).Value;
            LiveTalkingMessage = LiveTalkingMessage.Convert(GetMessage(LiveTalkingTags.LiveTalkingMessage));
        }

        public static StartLiveTalkingRequest Convert(Message message)
        {
            if (message.Tag != LiveTalkingTags.StartLiveTalkingRequest)
            {
                return null;
            }

            return new StartLiveTalkingRequest(message);
        }
    }
}

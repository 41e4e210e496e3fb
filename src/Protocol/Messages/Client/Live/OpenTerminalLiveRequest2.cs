/*
 * Extends the open-live request with a feature source and push and pull URLs. The first three
 * values use the same tags as OpenTerminalLiveRequest, and both enums cross the wire as integers.
 * The reading constructor is private, so received messages are rebuilt only through Convert's tag
 * check.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Live
{
	using Alsaren.IUS.Common.Transfer;
	using Infrastructures;

	public class OpenTerminalLiveRequest2 : ClientRequestMessage
	{
		public string UserId { get; }
		public string TerminalId { get; }
		public LoginSource Source { get; }
		public FeatureSource FeatureSource { get; }
		public string PushUrl { get; }
		public string PullUrl { get; }

		public OpenTerminalLiveRequest2(string userId, string terminalId, LoginSource source, FeatureSource featureSource, string pushUrl, string pullUrl) : base(LiveVideoTags.OpenTerminalLiveRequest2)
		{
			UserId = userId;
			TerminalId = terminalId;
			Source = source;
			FeatureSource = featureSource;
			PushUrl = pushUrl;
			PullUrl = pullUrl;

			AddMessage(LiveVideoTags.UserId, new StringElement(UserId));
			AddMessage(LiveVideoTags.TerminalId, new StringElement(TerminalId));
			AddMessage(LiveVideoTags.LoginSource, new IntegerElement((int)Source));
			// Uses the parameter rather than the property, but both hold the same value here.
			AddMessage(LiveVideoTags.FeatureSource, new IntegerElement((int)featureSource));
			// PushUrl is stored under the Url tag, not under a tag of its own. The reader also
			// looks it up under Url, so the writer and reader must keep this pairing.
			AddMessage(LiveVideoTags.Url, new StringElement(PushUrl));
			AddMessage(LiveVideoTags.PullUrl, new StringElement(PullUrl));
		}

		private OpenTerminalLiveRequest2(Message message) : base(message)
		{
			UserId = this.GetElement<StringElement>(LiveVideoTags.UserId).Value;
			TerminalId = this.GetElement<StringElement>(LiveVideoTags.TerminalId).Value;
			Source = (LoginSource)this.GetElement<IntegerElement>(LiveVideoTags.LoginSource).Value;
			// Casting an integer to an enum does not check that it names a defined member, so
			// unknown FeatureSource or LoginSource values pass through as bare numbers.
			FeatureSource = (FeatureSource)this.GetElement<IntegerElement>(LiveVideoTags.FeatureSource).Value;
			PushUrl = this.GetElement<StringElement>(LiveVideoTags.Url).Value;
			PullUrl = this.GetElement<StringElement>(LiveVideoTags.PullUrl).Value;
		}

		public static OpenTerminalLiveRequest2 Convert(Message message)
		{
			if (message.Tag != LiveVideoTags.OpenTerminalLiveRequest2)
				return null;

			return new OpenTerminalLiveRequest2(message);
		}
	}
}

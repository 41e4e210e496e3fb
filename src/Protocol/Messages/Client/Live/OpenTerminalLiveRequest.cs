/*
 * Builds or reads a client request to open a terminal's live stream for a user. It carries the
 * user id, terminal id and login source under the same tags that CloseVideoRequest uses for those
 * three values.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Live
{
	using Alsaren.IUS.Common.Transfer;
	using Infrastructures;

	public class OpenTerminalLiveRequest : ClientRequestMessage
	{
		public string UserId { get; }
		public string TerminalId { get; }
		public LoginSource Source { get; }

		/// <summary>
		/// Source is sent as its integer value under the LoginSource tag, and the reading
		/// constructor casts that integer back to LoginSource.
		/// </summary>
		public OpenTerminalLiveRequest(string userId, string terminalId, LoginSource source) : base(LiveVideoTags.OpenTerminalLiveRequest)
		{
			UserId = userId;
			TerminalId = terminalId;
			Source = source;

			AddMessage(LiveVideoTags.UserId, new StringElement(UserId));
			AddMessage(LiveVideoTags.TerminalId, new StringElement(TerminalId));
			AddMessage(LiveVideoTags.LoginSource, new IntegerElement((int)Source));
		}

		private OpenTerminalLiveRequest(Message message) : base(message)
		{
			UserId = this.GetElement<StringElement>(LiveVideoTags.UserId).Value;
			TerminalId = this.GetElement<StringElement>(LiveVideoTags.TerminalId).Value;
			Source = (LoginSource)this.GetElement<IntegerElement>(LiveVideoTags.LoginSource).Value;
		}

		public static OpenTerminalLiveRequest Convert(Message message)
		{
			if (message.Tag != LiveVideoTags.OpenTerminalLiveRequest)
				return null;

			return new OpenTerminalLiveRequest(message);
		}
	}
}

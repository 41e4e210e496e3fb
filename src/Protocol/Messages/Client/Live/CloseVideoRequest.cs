/*
 * Builds or reads a request to close a terminal's video, carrying the user id, terminal id and
 * login source. The LoginSource enum travels as an integer element and is cast back on reading.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Live
{
	using Alsaren.IUS.Common.Transfer;
	using Infrastructures;

	public class CloseVideoRequest : ClientRequestMessage
	{
		public string TerminalId { get; }
		public string UserId { get; }
		public LoginSource LoginSource { get; }

		/// <summary>
		/// Each value is written under its own tag, and the private constructor reads the same
		/// three tags back, so renaming or adding a tag means changing both constructors.
		/// </summary>
		public CloseVideoRequest(string userId, string terminalId, LoginSource loginSource) : base(LiveVideoTags.CloseVideoRequest)
		{
			UserId = userId;
			TerminalId = terminalId;
			LoginSource = loginSource;

			AddMessage(LiveVideoTags.UserId, new StringElement(UserId));
			AddMessage(LiveVideoTags.TerminalId, new StringElement(TerminalId));
			AddMessage(LiveVideoTags.LoginSource, new IntegerElement((int)LoginSource));
		}

		private CloseVideoRequest(Message message) : base(message)
		{
			UserId = this.GetElement<StringElement>(LiveVideoTags.UserId).Value;
			TerminalId = this.GetElement<StringElement>(LiveVideoTags.TerminalId).Value;
			LoginSource = (LoginSource)this.GetElement<IntegerElement>(LiveVideoTags.LoginSource).Value;
		}

		public static CloseVideoRequest Convert(Message message)
		{
			if (message.Tag != LiveVideoTags.CloseVideoRequest)
				return null;

			return new CloseVideoRequest(message);
		}
	}
}

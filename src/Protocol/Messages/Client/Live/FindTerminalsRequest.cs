/*
 * Builds or reads a client request that holds a user id and a search string for finding terminals.
 * Each is stored as a string element under its own tag.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Live
{
	using Alsaren.IUS.Common.Transfer;

	public class FindTerminalsRequest : ClientRequestMessage
	{
		public string UserId { get; }
		public string FindString { get; }

		public FindTerminalsRequest(string userId, string findString) : base(LiveVideoTags.FindTerminalsRequest)
		{
			UserId = userId;
			FindString = findString;

			AddMessage(LiveVideoTags.UserId, new StringElement(UserId));
			AddMessage(LiveVideoTags.FindString, new StringElement(FindString));
		}

		private FindTerminalsRequest(Message message) : base(message)
		{
			UserId = this.GetElement<StringElement>(LiveVideoTags.UserId).Value;
			FindString = this.GetElement<StringElement>(LiveVideoTags.FindString).Value;
		}

		/// <summary>
		/// Returns null for any message whose tag is not FindTerminalsRequest, so the private
		/// reading constructor is reached only after this check.
		/// </summary>
		public static FindTerminalsRequest Convert(Message message)
		{
			if (message.Tag != LiveVideoTags.FindTerminalsRequest)
				return null;

			return new FindTerminalsRequest(message);
		}
	}
}

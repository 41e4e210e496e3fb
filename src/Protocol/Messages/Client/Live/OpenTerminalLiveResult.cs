/*
 * Returns a list of VideoStatusMessage entries for one terminal id. A new result starts with an
 * empty list element registered under the VideoStatusMessages tag, and AddVideoStatusMessage
 * appends to that same element.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Live
{
	using Alsaren.IUS.Common.Transfer;
	using System.Collections.Generic;
	using System.Linq;

	public class OpenTerminalLiveResult : DictionaryMessage
	{
		/// <summary>
		/// The initializer also runs for the reading constructor, which then replaces this list
		/// with the element found in the message.
		/// </summary>
		private readonly ListElement _videoStatuses = new ListElement();

		public string TerminalId { get; }

		/// <summary>
		/// Converts the items on every read and drops any item for which VideoStatusMessage.Convert
		/// returns null, so no null entries are returned.
		/// </summary>
		public IEnumerable<VideoStatusMessage> VideoStatusMessages =>
			_videoStatuses.Value
				.Select(VideoStatusMessage.Convert)
				.Where(c => c != null)
				.ToList();

		public OpenTerminalLiveResult(string terminalId) : base(LiveVideoTags.OpenTerminalLiveResult)
		{
			TerminalId = terminalId;

			AddMessage(LiveVideoTags.TerminalId, new StringElement(TerminalId));
			AddMessage(LiveVideoTags.VideoStatusMessages, _videoStatuses);
		}

		private OpenTerminalLiveResult(Message message) : base(message)
		{
			TerminalId = this.GetElement<StringElement>(LiveVideoTags.TerminalId).Value;
			_videoStatuses = this.GetElement<ListElement>(LiveVideoTags.VideoStatusMessages);
		}

		public void AddVideoStatusMessage(VideoStatusMessage message)
		{
			_videoStatuses.AddMessage(message);
		}

		public static OpenTerminalLiveResult Convert(Message message)
		{
			if (message.Tag != LiveVideoTags.OpenTerminalLiveResult)
				return null;

			return new OpenTerminalLiveResult(message);
		}
	}
}

/*
 * Notifies a client of the video status for one terminal: a terminal id plus a list of
 * VideoStatusMessage entries held in a ListElement. When built locally, the list is registered
 * under its tag at construction and filled afterwards through AddVideoStatusMessage. When parsed,
 * the list comes from the incoming message.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Live
{
    public class VideoInfoNotification : DictionaryMessage
    {
        public string TerminalId { get; }

        /// <summary>
        /// Each read converts the raw list again and drops entries whose tag is not
        /// VideoStatusMessage. The result is a fresh list that can be shorter than the stored one.
        /// </summary>
        public IEnumerable<VideoStatusMessage> VideoStatusMessages => _videoStatuses.Value
            .Select(VideoStatusMessage.Convert).Where(c => c != null).ToList();

        private readonly ListElement _videoStatuses = new ListElement();

        public VideoInfoNotification(string terminalId) : base(LiveVideoTags.VideoInfoNotification)
        {
            TerminalId = terminalId;
            AddMessage(LiveVideoTags.TerminalId, new StringElement(TerminalId));
            AddMessage(LiveVideoTags.VideoStatusMessages, _videoStatuses);
        }

        private VideoInfoNotification(Message message) : base(message)
        {
            TerminalId = GetElement<StringElement>(LiveVideoTags.TerminalId).Value;
            // Replaces the empty list from the field initializer with the one carried by the
            // message.
            _videoStatuses = GetElement<ListElement>(LiveVideoTags.VideoStatusMessages);
        }

        public void AddVideoStatusMessage(VideoStatusMessage message)
        {
            // Appends to the same ListElement instance the public constructor registered under
            // LiveVideoTags.VideoStatusMessages.
            _videoStatuses.AddMessage(message);
        }

        public static VideoInfoNotification Convert(Message message)
        {
            return message.Tag != LiveVideoTags.VideoInfoNotification ? null : new VideoInfoNotification(message);
        }
    }
}

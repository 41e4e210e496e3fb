/*
 * Holds one terminal's live channel data: its Id, its URL notifications and its online status, all
 * fixed at construction.
 */
using System.Collections.Generic;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.LiveUS
{
    public class LiveChannelDatas
    {
        /// <summary>
        /// Only the status is set here, so TerminalId and UrlNotifications stay null.
        /// </summary>
        public LiveChannelDatas(Protocol.Messages.Client.Live.TerminalOnlineStatus terminalStatus)
        {
            this.TerminalStatus = terminalStatus;
        }

        /// <summary>
        /// The status defaults to Online when the caller gives none.
        /// </summary>
        public LiveChannelDatas(string terminalId,
            List<UrlNotification> urlNotifications,
            Protocol.Messages.Client.Live.TerminalOnlineStatus terminalStatus = Protocol.Messages.Client.Live.TerminalOnlineStatus.Online)
        {
            this.TerminalId = terminalId;
            // A null list is replaced by an empty one, so UrlNotifications is never null through
            // this constructor.
            this.UrlNotifications = urlNotifications ?? new List<UrlNotification>();
            this.TerminalStatus = terminalStatus;
        }

        public string TerminalId { get; }

        public List<UrlNotification> UrlNotifications { get; }

        public Protocol.Messages.Client.Live.TerminalOnlineStatus TerminalStatus { get; }
    }
}

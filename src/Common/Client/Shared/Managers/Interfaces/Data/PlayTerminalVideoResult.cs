/*
 * Result of asking to play a terminal's video: the terminal's online status, a success flag, and
 * channel data that stays null unless the caller supplies it. The two status values remain
 * settable after construction.
 */
using Alsaren.miviVel.Common.Client.Shared.Managers.LiveUS;
using Alsaren.miviVel.Protocol.Messages.Client.Live;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    public class PlayTerminalVideoResult
    {
        public TerminalOnlineStatus TerminalOnlineStatus { get; set; }

        public bool Status { get; set; }

        public LiveChannelDatas ChannelDatass { get; }

        public PlayTerminalVideoResult(TerminalOnlineStatus terminalOnlineStatus,bool status,LiveChannelDatas channelDatas=null)
        {
            TerminalOnlineStatus = terminalOnlineStatus;
            Status = status;
            ChannelDatass = channelDatas;
        }
    }
}

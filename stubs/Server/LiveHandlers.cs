// Part of the stand-in for the cloud server (see Program.cs).
using System;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.Live;
using Alsaren.miviVel.Protocol.Messages.Common;

namespace miviVel.Server
{
    /// <summary>
    /// The live ultrasound terminals of the seed: an account finds the terminals it is given, with
    /// their detail and whether they are online, and opens one's live video (of a terminal it is
    /// given or that was shared with it), which an online terminal sends to an address on this
    /// host (and its camera's beside it).
    /// </summary>
    public class LiveHandlers
    {
        private readonly CloudServer _server;

        public LiveHandlers(CloudServer server)
        {
            _server = server;
        }

        public void Register()
        {
            _server.Handlers[LiveVideoTags.FindTerminalsRequest.Id] = FindTerminals;
            _server.Handlers[LiveVideoTags.OpenTerminalLiveRequest.Id] = OpenTerminalLive;
            _server.Handlers[LiveVideoTags.CloseVideoRequest.Id] = CloseVideo;
        }

        /// <summary>
        /// The terminals of the account whose name or description holds the search text.
        /// </summary>
        private Message FindTerminals(ServerConnection connection, Message message)
        {
            var findString = FindTerminalsRequest.Convert(message).FindString ?? string.Empty;
            var result = new FindTerminalsResult();
            foreach (var terminal in _server.Seed.Community.LiveTerminals.Where(t => t.AccountIds.Contains(connection.AccountId)
                && ((t.Name ?? string.Empty).IndexOf(findString, StringComparison.OrdinalIgnoreCase) >= 0
                    || (t.Description ?? string.Empty).IndexOf(findString, StringComparison.OrdinalIgnoreCase) >= 0)))
            {
                result.Add(new LiveTerminalInfoMessage(terminal.Id, terminal.Description ?? string.Empty, DateTime.UtcNow, false, terminal.Online,
                    terminal.OrganizationDescription ?? string.Empty, terminal.Model ?? string.Empty, string.Empty, terminal.Name,
                    terminal.FileToken ?? string.Empty, string.Empty, string.Empty, terminal.SupportLive, terminal.IsRecommendedPoster, true,
                    terminal.CameraLive));
            }
            return result;
        }

        /// <summary>
        /// An offline or unknown terminal opens nothing.
        /// </summary>
        private Message OpenTerminalLive(ServerConnection connection, Message message)
        {
            var terminal = Find(connection, OpenTerminalLiveRequest.Convert(message).TerminalId);
            if (terminal == null || !terminal.Online)
            {
                return new ErrorResult(CloudServer.ErrorCode, "Terminal offline");
            }
            var result = new OpenTerminalLiveResult(terminal.Id);
            var url = $"rtmp://127.0.0.1:{_server.Port}/live/{terminal.Id}";
            result.AddVideoStatusMessage(new VideoStatusMessage(OpenVideoStatus.Success, LoginSource.PersonalComputer,
                new ChannelInfoMessage(terminal.Id, url, ChannelDescription.TerminalChannel)));
            if (terminal.CameraLive)
            {
                result.AddVideoStatusMessage(new VideoStatusMessage(OpenVideoStatus.Success, LoginSource.PersonalComputer,
                    new ChannelInfoMessage(terminal.Id + "-camera", url + "/camera", ChannelDescription.CameraChannel)));
            }
            return result;
        }

        private Message CloseVideo(ServerConnection connection, Message message)
        {
            return CCR.OK;
        }

        private SeedLiveTerminal Find(ServerConnection connection, string terminalId)
        {
            return _server.Seed.Community.LiveTerminals.FirstOrDefault(t => t.Id == terminalId && t.IsOpenableBy(connection.AccountId));
        }
    }
}

using System;
using System.Linq;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Training;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels.Messages.Other;
using Alsaren.miviVel.Common.Client.Shared.Plugins.LiveUS.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.LiveUS.ViewModels;
using Alsaren.miviVel.Protocol.Messages.Client.Chat;
using miviVel.Tests.Community;
using miviVel.Tests.Plugins;
using Xunit;

namespace miviVel.Tests.LiveUS
{
    /// <summary>
    /// The live video is not played: the platform's player (ILiveVideoPlayer) is not here, so the
    /// players only get the addresses the server gives and report the connection failed.
    /// </summary>
    [Collection("AppManager")]
    public class LiveUSTests : IClassFixture<CommunityFixture>
    {
        private readonly CommunityFixture _fixture;

        public LiveUSTests(CommunityFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// The doctor's terminals list online ones first with their detail; playing one opens its
        /// live page, which asks the server for its ultrasound and camera video addresses while it
        /// shows, and closing the page closes it.
        /// </summary>
        [Fact]
        public void TerminalsAreListedAndOneIsOpened()
        {
            var liveUsManager = AppManager.Instance.GetManager<ILiveUSManager>();
            var terminals = new TerminalsPageViewModel();
            terminals.RefreshTerminalsCommand.Execute(null);
            PluginsFixture.WaitUntil(() => terminals.Terminals.Count == 2);
            Assert.Equal(new[] { "t001", "t002" }, terminals.Terminals.Select(t => t.Id));
            var terminal = terminals.Terminals.First();
            Assert.True(terminal.IsTerminalOnline);
            Assert.False(terminals.Terminals.Last().IsTerminalOnline);
            Assert.Equal("Room 1", terminal.TerminalDisplayName);
            Assert.Equal("M9", terminal.TerminalModel);

            terminal.PlayVideoCommand.Execute(null);
            var url = $"rtmp://127.0.0.1:{_fixture.Server.Port}/live/t001";
            LivePageViewModel live = null;
            PluginsFixture.WaitUntil(() => (live = AppManager.Instance.GetManager<IUIManager>().GetPageViewModel<ITerminalVideoPageViewModel>() as LivePageViewModel) != null
                && live.MainVideoViewModel.LiveUrl == url);
            Assert.Equal(url + "/camera", live.DeputyVideoViewModel.LiveUrl);
            Assert.Equal("t001", liveUsManager.PlayingTerminalId);
            Assert.Equal(LiveStatus.ConnectionFail, live.MainVideoViewModel.VideoStatus);

            live.CloseCommand.Execute(null);
            PluginsFixture.WaitUntil(() => string.IsNullOrEmpty(liveUsManager.PlayingTerminalId));
            terminals.Dispose();
        }

        /// <summary>
        /// An offline terminal opens no video: the live page hints so.
        /// </summary>
        [Fact]
        public void OfflineTerminalOpensNoVideo()
        {
            var liveUsManager = AppManager.Instance.GetManager<ILiveUSManager>();
            liveUsManager.RefreshTerminalsAsync(string.Empty).Wait();
            var offline = liveUsManager.Terminals.Single(t => t.Id == "t002");
            var live = new LivePageViewModel(offline.Id, offline.TerminalDisplayName, offline);

            live.PlayTerminalVideo(offline.Id).Wait();

            Assert.Contains("OpenTerminalFailed", _fixture.Hints);
            Assert.Equal(LiveStatus.ConnectionFail, live.MainVideoViewModel.VideoStatus);
            Assert.True(string.IsNullOrEmpty(live.MainVideoViewModel.LiveUrl));
            live.Dispose();
        }

        /// <summary>
        /// The doctor shares a terminal's live video with the nurse, who gets it as a live message
        /// (the terminal and its name).
        /// </summary>
        [Fact]
        public void TerminalIsSharedToAFriend()
        {
            using (var nurse = _fixture.Connect("nurse", "nurse123"))
            {
                AppManager.Instance.GetManager<ILiveUSManager>().RefreshTerminalsAsync(string.Empty).Wait();
                var share = new ShareTerminalsPageViewModel("t001") { LeaveMessage = "look at this" };
                share.Addresses.OfType<UserAddressViewModel>().Single(a => a.Id == "a0000002").Checked = true;
                PluginsFixture.WaitClosed(share, () => share.SendShareCommand.Execute(null));

                var pushed = nurse.WaitPush(ReceiveMessageNotification.Convert, m => m.Content.StartsWith("LIVE:"));
                Assert.Equal("LIVE:t001:Room 1", pushed.Content);
            }
        }

        /// <summary>
        /// The nurse shares her terminal in her chat with the doctor, who opens its live video from
        /// the message.
        /// </summary>
        [Fact]
        public void TerminalSharedByAFriendIsOpened()
        {
            using (var nurse = _fixture.Connect("nurse", "nurse123"))
            {
                var page = CommunityFixture.OpenChatWithNurse();
                nurse.Send(new SendMessageRequest(IdHelper.Generate<string>(), DateTime.UtcNow, "a0000002", page.Id, "LIVE:t003:Ward"));
                OtherLiveMessageViewModel message = null;
                PluginsFixture.WaitUntil(() => (message = page.Messages.OfType<OtherLiveMessageViewModel>().FirstOrDefault()) != null);

                message.TouchCommand.Execute(null);
                var live = page.ChatLiveTalkingViewModel.TerminalLive;
                PluginsFixture.WaitUntil(() => live.MainVideoViewModel.LiveUrl == $"rtmp://127.0.0.1:{_fixture.Server.Port}/live/t003");
                Assert.Equal("Ward", live.MainVideoViewModel.Description);
                Assert.DoesNotContain("TerminalOffLine", _fixture.Hints);
                page.Dispose();
            }
        }
    }
}

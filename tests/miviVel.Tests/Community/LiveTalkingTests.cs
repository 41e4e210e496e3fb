/*
 * Runs live talks between the doctor's client from the shared fixture and the nurse connected as
 * her own client, checked through the live-talking manager's current talk. In one test the doctor
 * starts a speech talk from their chat, the nurse accepts by request, and the doctor's hang-up
 * reaches her as a cancel push. In the other the nurse starts a video talk on a table she makes,
 * and the doctor accepts it from the receiver page until she cancels.
 */
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.Chat;
using Alsaren.miviVel.Protocol.Messages.Client.LiveTalking;
using miviVel.Tests.Plugins;
using Xunit;

namespace miviVel.Tests.Community
{
    /// <summary>
    /// Talks run their state machine only: the cameras and microphones are the platform's, and
    /// none is here.
    /// </summary>
    [Collection("AppManager")]
    public class LiveTalkingTests : IClassFixture<CommunityFixture>
    {
        /// <summary>
        /// The fixture is shared by the class, so the doctor stays logged in across tests; each
        /// test ends by waiting for the current talk to be null, so the next one starts with none.
        /// </summary>
        private readonly CommunityFixture _fixture;

        public LiveTalkingTests(CommunityFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// The doctor calls the nurse from their chat; the nurse answers, then the doctor hangs
        /// up, and the nurse is told.
        /// </summary>
        [Fact]
        public void StartedTalkIsAnsweredAndLeft()
        {
            using (var nurse = _fixture.Connect("nurse", "nurse123"))
            {
                var liveTalkingManager = AppManager.Instance.GetManager<ILiveTalkingManager>();
                var page = CommunityFixture.OpenChatWithNurse();
                // The nurse's start push carries the chat page's Id as its table id, which the
                // asserts below check.
                page.ChatMoreFeatureViewModel.RealTimeSpeechCommand.Execute(null);

                var started = nurse.WaitPush(StartLiveTalkingNotification.Convert).LiveTalkingMessage;
                Assert.Equal(page.Id, started.ChatTableId);
                Assert.Equal(LiveTalkingMode.Speech, started.LiveTalkingMode);
                nurse.Send(new AcceptLiveTalkingRequest(started.ChatTableId));
                // The state turns Accepted only once the nurse's accept has come back through the
                // server, so it is polled rather than asserted at once.
                PluginsFixture.WaitUntil(() => liveTalkingManager.CurrentLiveTalking?.State == LiveTalkingState.Accepted);

                page.ChatLiveTalkingViewModel.HangUpCommand.Execute(null);
                Assert.Equal(page.Id, nurse.WaitPush(CancelLiveTalkingNotification.Convert).ChatTableId);
                PluginsFixture.WaitUntil(() => liveTalkingManager.CurrentLiveTalking == null);
                page.Dispose();
            }
        }

        /// <summary>
        /// The nurse calls the doctor; the doctor joins from the page that tells of the call, and
        /// leaves when the nurse hangs up.
        /// </summary>
        [Fact]
        public void IncomingTalkIsJoined()
        {
            using (var nurse = _fixture.Connect("nurse", "nurse123"))
            {
                var liveTalkingManager = AppManager.Instance.GetManager<ILiveTalkingManager>();
                // The start request names a table id, so the nurse first makes the table holding
                // herself (a0000002) and the doctor (a0000001).
                var table = ChatTableMessage.Convert(nurse.Send(new CreateChatTableRequest(new[] { "a0000002", "a0000001" })));
                nurse.Send(new StartLiveTalkingRequest(new LiveTalkingMessage(table.TableId, "a0000002", "a0000001", LiveTalkingMode.Video)));
                PluginsFixture.WaitUntil(() => liveTalkingManager.CurrentLiveTalking?.ChatTableId == table.TableId);

                var receiver = new LiveTalkingReceieverPageViewModel(liveTalkingManager.CurrentLiveTalking);
                // Accepting closes the receiver page, and the nurse's accept push names the doctor
                // as its target.
                PluginsFixture.WaitClosed(receiver, () => receiver.AcceptCommand.Execute(null));
                Assert.Equal("a0000001", nurse.WaitPush(AcceptLiveTalkingNotification.Convert).LiveTalkingMessage.TargetId);
                Assert.Equal(LiveTalkingState.Accepted, liveTalkingManager.CurrentLiveTalking.State);

                nurse.Send(new CancelLiveTalkingRequest(table.TableId, "a0000002"));
                PluginsFixture.WaitUntil(() => liveTalkingManager.CurrentLiveTalking == null);
                receiver.Dispose();
            }
        }
    }
}

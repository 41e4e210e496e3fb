using System.Linq;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels;
using Alsaren.miviVel.Protocol.Messages.Client.Chat;
using miviVel.Tests.Plugins;
using Xunit;

namespace miviVel.Tests.Community
{
    [Collection("AppManager")]
    public class ShareExamRecordTests : IClassFixture<CommunityFixture>
    {
        private readonly CommunityFixture _fixture;

        public ShareExamRecordTests(CommunityFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// The doctor forwards an exam record to the nurse, who gets it as an exam record message
        /// of their chat.
        /// </summary>
        [Fact]
        public void ExamRecordIsSharedToAFriend()
        {
            using (var nurse = _fixture.Connect("nurse", "nurse123"))
            {
                var share = new ShareExamRecordToFriendsPageViewModel(new ShareExamRecordMessageParameter("r001", "Ana Pop", "Clinic", "Terminal 1"));
                share.Addresses.OfType<UserAddressViewModel>().Single(a => a.Id == "a0000002").Checked = true;
                PluginsFixture.WaitClosed(share, () => share.SendShareCommand.Execute(null));

                var pushed = nurse.WaitPush(ReceiveMessageNotification.Convert, m => m.Content.StartsWith("EXAMRECORD:"));
                Assert.Equal("EXAMRECORD:r001;Ana Pop;Clinic;Terminal 1", pushed.Content);
                Assert.Equal("a0000001", pushed.SenderId);
            }
        }
    }
}

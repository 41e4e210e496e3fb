/*
 * Tests sharing exam records between accounts of the community fixture. The fixture's own
 * logged-in client shares through the share page view model. Other accounts, opened with Connect,
 * see the share as pushed chat messages. Two tests switch the fixture's login to another account
 * to act on a shared record. They restore the default login in finally blocks, so later tests
 * still run as the sender, whose id the pushes show as a0000001.
 */
using System.Linq;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Report.ViewModels;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;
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
        /// The doctor forwards an exam record to the nurse and the midwife at once; each gets it as
        /// an exam record message of their chat with the doctor.
        /// </summary>
        [Fact]
        public void ExamRecordIsSharedToFriends()
        {
            using (var nurse = _fixture.Connect("nurse", "nurse123"))
            using (var midwife = _fixture.Connect("midwife", "midwife123"))
            {
                var share = new ShareExamRecordToFriendsPageViewModel(new ShareExamRecordMessageParameter("r001", "Ana Pop", "Clinic", "Terminal 1"));
                // The nurse's id is a0000002, as the next test shows, and the midwife's is
                // a0000005. The other addresses stay unchecked.
                share.Addresses.OfType<UserAddressViewModel>().Where(a => a.Id == "a0000002" || a.Id == "a0000005").ToList().ForEach(a => a.Checked = true);
                // WaitClosed runs the send and returns once the page has closed, which the send
                // does when it is done.
                PluginsFixture.WaitClosed(share, () => share.SendShareCommand.Execute(null));

                foreach (var friend in new[] { nurse, midwife })
                {
                    // WaitPush skips any other push. The content is "EXAMRECORD:" followed by id,
                    // patient name, clinic and terminal joined by ';'.
                    var pushed = friend.WaitPush(ReceiveMessageNotification.Convert, m => m.Content.StartsWith("EXAMRECORD:"));
                    Assert.Equal("EXAMRECORD:r001;Ana Pop;Clinic;Terminal 1", pushed.Content);
                    Assert.Equal("a0000001", pushed.SenderId);
                }
            }
        }

        /// <summary>
        /// The nurse opens the exam record the doctor shared with her, though it is not hers, and
        /// writes a report on it.
        /// </summary>
        [Fact]
        public void FriendWritesAReportOnASharedExamRecord()
        {
            var record = new ShareExamRecordMessageParameter("r001", "Ana Pop", "Clinic", "Terminal 1");
            using (var nurse = _fixture.Connect("nurse", "nurse123"))
            {
                var share = new ShareExamRecordToFriendsPageViewModel(record);
                share.Addresses.OfType<UserAddressViewModel>().Single(a => a.Id == "a0000002").Checked = true;
                PluginsFixture.WaitClosed(share, () => share.SendShareCommand.Execute(null));
                // The push proves the share reached the server before the nurse's link closes and
                // the fixture logs off.
                nurse.WaitPush(ReceiveMessageNotification.Convert, m => m.Content.StartsWith("EXAMRECORD:"));
            }
            _fixture.LogOff();
            // From here the fixture's own client is the nurse, so the page below acts for her.
            _fixture.LogIn("nurse", "nurse123");
            try
            {
                var uiManager = AppManager.Instance.GetManager<IUIManager>();
                new ShareExamRecordPageViewModel(record).WriteReportCommand.Execute(null);
                NewReportEditorPageViewModel editor = null;
                // The editor is assigned inside the wait, so after the wait it holds the page that
                // opened.
                PluginsFixture.WaitUntil(() => (editor = uiManager.GetPageViewModel<INewReportEditorPageViewModel>() as NewReportEditorPageViewModel) != null);
                // Opening the report loaded the shared record as the selected one, even though it
                // is not the nurse's.
                Assert.Equal("Ana", AppManager.Instance.GetManager<IExamRecordManager>().SelectedExamRecord.PatientFirstName);
                editor.ReportInfo.ElementValues[ElementTag.ReportDescription] = new TextElementValue("Seen by the nurse.");
                PluginsFixture.WaitClosed(editor, () => editor.SubmitCommand.Execute(null));
                // The submit is done only once the server lists a report of r001 with this
                // editor's id.
                PluginsFixture.WaitUntil(() => _fixture.Server.Reports.ReportsOf("r001").Any(r => r.Id == editor.ReportInfo.Id));
            }
            finally
            {
                _fixture.LogOff();
                // This runs even when an assertion fails, so the next tests see the default
                // account.
                _fixture.LogIn();
            }
        }

        /// <summary>
        /// A colleague the record was never shared with presses AddReport on it: the server gives
        /// no record, so no editor opens and the program goes on.
        /// </summary>
        [Fact]
        public void AnExamRecordTheServerDoesNotGiveOpensNoEditor()
        {
            _fixture.LogOff();
            _fixture.LogIn("radiologist", "radio123");
            try
            {
                var page = new ShareExamRecordPageViewModel(new ShareExamRecordMessageParameter("r001", "Ana Pop", "Clinic", "Terminal 1"));
                // The page loads on creation, so the test waits for that load before pressing the
                // command and again after it.
                PluginsFixture.WaitUntil(() => !page.IsBusy);
                page.WriteReportCommand.Execute(null);
                PluginsFixture.WaitUntil(() => !page.IsBusy);
                // No editor page is registered, and the test reached this line without an
                // exception.
                Assert.Null(AppManager.Instance.GetManager<IUIManager>().GetPageViewModel<INewReportEditorPageViewModel>());
            }
            finally
            {
                _fixture.LogOff();
                _fixture.LogIn();
            }
        }
    }
}

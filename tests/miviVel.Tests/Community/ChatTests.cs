using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Alsaren.IUS.Common.Network.Tcp;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers.Community;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels.Messages.Other;
using Alsaren.miviVel.Common.Storage;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels.Messages.My;
using Alsaren.miviVel.Protocol.Messages.Client.Chat;
using miviVel.Tests.Plugins;
using Xunit;

namespace miviVel.Tests.Community
{
    /// <summary>
    /// Every test class in the "AppManager" collection shares the AppManager singleton and its
    /// logged-in account, so xUnit runs them one after another rather than in parallel.
    /// </summary>
    [Collection("AppManager")]
    public class ChatTests : IClassFixture<CommunityFixture>
    {
        private readonly CommunityFixture _fixture;

        public ChatTests(CommunityFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// The doctor opens the chat with the nurse from her profile and sends a text: the nurse's
        /// client gets it pushed.
        /// </summary>
        [Fact]
        public void TextSentReachesTheOtherAccount()
        {
            using (var nurse = _fixture.Connect("nurse", "nurse123"))
            {
                // The contact id here belongs to the nurse's account, so the chat page opened is
                // the one with the account connected above.
                var page = OpenChatWith("a0000002");
                page.EditingText = "hello nurse";
                page.SendTextMessageCommand.Execute(null);

                // The push carries the raw stored content, with its "TEXT:" prefix, and the
                // doctor's account id as sender; the page shows the same message only once the
                // send has gone through.
                var pushed = nurse.WaitPush(ReceiveMessageNotification.Convert);
                Assert.Equal("TEXT:hello nurse", pushed.Content);
                Assert.Equal("a0000001", pushed.SenderId);
                PluginsFixture.WaitUntil(() => page.Messages.OfType<MyTextMessageViewModel>().Any(m => m.Text == "hello nurse"));
                page.Dispose();
            }
        }

        /// <summary>
        /// A chat reopened with a full page of messages offers its older ones.
        /// </summary>
        [Fact]
        public void AChatWithAFullPageOffersOlderMessages()
        {
            // One page of messages is what the manager loads when a chat opens, so sending exactly
            // that many fills the page.
            var pageSize = AppManager.Instance.GetManager<IMessageManager>().DefaultMessageCount;
            var page = CommunityFixture.OpenChatWithNurse();
            for (var i = 0; i < pageSize; i++)
            {
                page.EditingText = "note " + i;
                page.SendTextMessageCommand.Execute(null);
            }
            PluginsFixture.WaitUntil(() => page.Messages.Count >= pageSize);
            // The page is disposed and then reopened so that the messages come from a fresh load
            // rather than from what the first page held.
            page.Dispose();

            page = CommunityFixture.OpenChatWithNurse();
            PluginsFixture.WaitUntil(() => page.Messages.Count == pageSize);
            // Loading a full page tells the page that older messages may exist, so it offers to
            // show more.
            Assert.True(page.IsShowMoreMessage);
            page.Dispose();
        }

        /// <summary>
        /// A message the nurse sends reaches the doctor's client as a push: its table shows in
        /// the chat list with one more unread message, and opening the chat shows it and reads it.
        /// </summary>
        [Fact]
        public void MessageFromAnotherAccountIsUnreadUntilItsChatOpens()
        {
            using (var nurse = _fixture.Connect("nurse", "nurse123"))
            {
                var chatList = new ChatTabViewModel();
                var table = ChatTableMessage.Convert(nurse.Send(new CreateChatTableRequest(new[] { "a0000002", "a0000001" })));
                // Earlier tests may have left unread messages in this table, so the count is read
                // before the send and the wait is for exactly one more.
                var unreadBefore = MessageCountCenter.Instance.GetCount(table.TableId);
                nurse.Send(new SendMessageRequest(IdHelper.Generate<string>(), DateTime.UtcNow, "a0000002", table.TableId, "TEXT:are you there"));

                ChatTabCellViewModel cell = null;
                // The cell is assigned inside the condition, so after the wait it refers to the
                // chat list's cell for this table.
                PluginsFixture.WaitUntil(() => (cell = chatList.ChatTables.FirstOrDefault(c => c.ChatTable.Id == table.TableId)) != null
                    && cell.MessageCount == unreadBefore + 1);
                Assert.Equal("are you there", cell.Summary);
                // The chat with the newest message is expected at the top of the list.
                Assert.Same(cell, chatList.ChatTables.First());

                var page = new ChatTablePageViewModel(cell.ChatTable);
                PluginsFixture.WaitUntil(() => page.Messages.OfType<OtherTextMessageViewModel>().Any(m => m.Text == "are you there" && m.UserName == "Nurse Ana"));
                // Opening the chat marks its messages as read, which brings the cell's unread
                // count back to zero.
                PluginsFixture.WaitUntil(() => cell.MessageCount == 0);
                page.Dispose();
                chatList.Dispose();
            }
        }

        /// <summary>
        /// A message the midwife sends while the doctor is logged off reaches the doctor's chat
        /// with her once the doctor logs in again.
        /// </summary>
        [Fact]
        public void MessageSentWhileLoggedOffArrivesAtLogIn()
        {
            // The doctor is logged off before the midwife connects, so the message can only reach
            // the doctor when the next login fetches it.
            _fixture.LogOff();
            using (var midwife = _fixture.Connect("midwife", "midwife123"))
            {
                var table = ChatTableMessage.Convert(midwife.Send(new CreateChatTableRequest(new[] { "a0000005", "a0000001" })));
                midwife.Send(new SendMessageRequest(IdHelper.Generate<string>(), DateTime.UtcNow, "a0000005", table.TableId, "TEXT:sent while you were away"));
                _fixture.LogIn();

                PluginsFixture.WaitUntil(() => AppManager.Instance.GetManager<IMessageManager>().GetLastMessages(table.TableId)
                    .Any(m => m.Content == "TEXT:sent while you were away"));
            }
        }

        /// <summary>
        /// The doctor sends a picture: the nurse's client gets a message naming the picture and its
        /// preview on the chat storage, where the picture is as sent. The picture the nurse sends
        /// back shows its preview in the doctor's chat.
        /// </summary>
        [Fact]
        public void ImageMessageTravelsThroughTheChatStorage()
        {
            using (var nurse = _fixture.Connect("nurse", "nurse123"))
            {
                var page = OpenChatWith("a0000002");
                // The bytes come from the base64 constant below and are written to a file because
                // the send helper takes a path.
                var imagePath = Path.Combine(_fixture.RootFolder, "photo.png");
                File.WriteAllBytes(imagePath, Convert.FromBase64String(Png));

                SendMessageHelper.SendImageMessage(page.Id, imagePath);

                var pushed = nurse.WaitPush(ReceiveMessageNotification.Convert, m => m.Content.StartsWith("IMAGE:"));
                var storage = new TcpCreator($"127.0.0.1:{_fixture.Server.Port}");
                // The fourth field of the semicolon-separated content is the token the picture is
                // stored under, so fetching it must return the bytes that were sent.
                var imageToken = pushed.Content.Split(';')[3];
                Assert.Equal(File.ReadAllBytes(imagePath), StorageHelper.GetFile(storage, imageToken).GetBytes());
                PluginsFixture.WaitUntil(() => page.Messages.OfType<MyImageMessageViewModel>().Any(m => m.PreviewImage != null));

                // The nurse uploads the same file and puts its token in both the preview and
                // picture fields, so the preview the doctor's page loads should equal the file's
                // bytes.
                var previewToken = StorageHelper.UploadFile(storage, imagePath, "a0000002", null);
                nurse.Send(new SendMessageRequest(IdHelper.Generate<string>(), DateTime.UtcNow, "a0000002", page.Id,
                    $"IMAGE:p.png;i.png;{previewToken};{previewToken}"));
                PluginsFixture.WaitUntil(() => page.Messages.OfType<OtherImageMessageViewModel>().Any(m => m.PreviewImage != null
                    && m.PreviewImage.SequenceEqual(File.ReadAllBytes(imagePath))));
                page.Dispose();
            }
        }

        /// <summary>
        /// Text that is empty or only blanks is not sent.
        /// </summary>
        [Theory]
        [InlineData("")]
        [InlineData("   ")]
        public void BlankTextIsNotSent(string text)
        {
            var page = OpenChatWith("a0000002");
            page.EditingText = text;
            page.SendTextMessageCommand.Execute(null);
            // The stored messages of the chat are checked directly, because a blank message never
            // reaches the page.
            Assert.DoesNotContain(AppManager.Instance.GetManager<IMessageManager>().GetLastMessages(page.Id), m => m.Content == "SENDTEXT:" + text);
            page.Dispose();
        }

        /// <summary>
        /// A message to a chat table the server does not know fails to send.
        /// </summary>
        [Fact]
        public void MessageToAnUnknownChatTableFails()
        {
            // The table exists only on this client, and the server has never created it.
            var table = new LocalChatTable { Id = "no-such-table", Name = "gone", IsGroup = true, TableMembers = new List<LocalTableMember>() };
            var page = new ChatTablePageViewModel(table);
            page.EditingText = "anyone?";
            page.SendTextMessageCommand.Execute(null);
            // The message first appears on the page, and only afterwards is its stored status set
            // from the server's answer.
            PluginsFixture.WaitUntil(() => page.Messages.OfType<MyTextMessageViewModel>().Any());
            // Single expects exactly one stored message for this table, the one just sent, and its
            // status becomes SendFail once the server rejects it.
            PluginsFixture.WaitUntil(() => AppManager.Instance.GetManager<IMessageManager>().GetLastMessages(table.Id).Single().Status == MessageStatus.SendFail);
            page.Dispose();
        }

        private const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==";

        private ChatTablePageViewModel OpenChatWith(string contactId)
        {
            var uiManager = AppManager.Instance.GetManager<IUIManager>();
            // The profile's Send Message command opens the chat page through the UI manager
            // instead of returning it.
            var profile = new ContactProfilePageViewModel(contactId, "Nurse Ana", null);
            profile.SendMessageCommand.Execute(null);
            ChatTablePageViewModel page = null;
            // The page is assigned inside the condition and picked up once the UI manager reports
            // a chat page, so the returned page is the one the profile opened.
            PluginsFixture.WaitUntil(() => (page = uiManager.GetPageViewModel<Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces.IChatTablePageViewModel>() as ChatTablePageViewModel) != null);
            return page;
        }
    }
}

using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Common;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels;
using Alsaren.miviVel.Protocol.Messages.Client.AddressBook;
using miviVel.Tests.Plugins;
using Xunit;

namespace miviVel.Tests.Community
{
    [Collection("AppManager")]
    public class ContactsTests : IClassFixture<CommunityFixture>
    {
        private readonly CommunityFixture _fixture;

        public ContactsTests(CommunityFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// The doctor finds the radiologist by name and asks to be friends with a note; the request
        /// waits as the doctor's until the radiologist accepts. Then the radiologist is in the
        /// doctor's contacts and gets a remark, which the contacts and the profile show.
        /// </summary>
        [Fact]
        public void FoundUserBecomesAContactWithARemark()
        {
            using (var radiologist = _fixture.Connect("radiologist", "radio123"))
            {
                var find = new AddFriendsPageViewModel { Keyword = "radio" };
                find.SearchCommand.Execute(null);
                PluginsFixture.WaitUntil(() => find.Users.Count == 1);
                var user = find.Users.Single();
                Assert.Equal("a0000003", user.Id);

                var apply = new ApplyFriendPageViewModel(user.Id, false, user.DisplayName) { ApplyMessage = "I read your paper" };
                PluginsFixture.WaitClosed(apply, () => apply.SendCommand.Execute(null));
                var asked = radiologist.WaitPush(ApplyFriendNotification.Convert);
                Assert.Equal("a0000001", asked.SenderId);
                Assert.Equal("I read your paper", asked.Message);
                var contactsManager = AppManager.Instance.GetManager<IContactsManager>();
                Assert.Equal(new[] { "a0000003" }, contactsManager.GetApplyForms("a0000001", new[] { "a0000002", "a0000003" }).Result);
                var contacts = new ContactsTabViewModel();
                radiologist.Send(new ApplyFriendResult(asked.ApplyId, ApplyResultStatus.Accept, ApplyType.Friend));

                PluginsFixture.WaitUntil(() => contacts.Contacts.Any(c => c.Id == "a0000003"));

                var remark = new SetRemarkPageViewModel("a0000003", "radiologist", "Radu") { AliasName = "Dr. X-Ray" };
                PluginsFixture.WaitClosed(remark, () => remark.ApplyAliasNameCommand.Execute(null));
                PluginsFixture.WaitUntil(() => contacts.Contacts.Single(c => c.Id == "a0000003").DisplayName == "Dr. X-Ray");
                Assert.Empty(contactsManager.GetApplyForms("a0000001", new[] { "a0000003" }).Result);
                var profile = new ContactProfilePageViewModel("a0000003", "Radu", null);
                Assert.True(profile.IsFriend);
                Assert.Equal("Dr. X-Ray", profile.RemarkName);
                contacts.Dispose();
                profile.Dispose();
            }
        }

        /// <summary>
        /// The surgeon asks the doctor to be friends: the request waits among the doctor's new
        /// friends, and accepting it makes them friends on both sides.
        /// </summary>
        [Fact]
        public void AcceptedRequestMakesFriends()
        {
            using (var surgeon = _fixture.Connect("surgeon", "surgeon123"))
            {
                Assert.Equal(CCR.OK, ResultMessage.Convert(surgeon.Send(new ApplyFriendRequest(ApplyType.Friend, "a0000004", "a0000001", "hello"))));
                var contacts = new ContactsTabViewModel();
                LocalApplyFriendInfo request = null;
                PluginsFixture.WaitUntil(() =>
                {
                    contacts.ShowFriendAppliesCommand.Execute(null);
                    return (request = contacts.FriendApplies.FirstOrDefault(a => a.SenderId == "a0000004")) != null;
                });

                contacts.AcceptFriendApplyCommand.Execute(request);

                Assert.Equal("a0000001", surgeon.WaitPush(BeFriendsNotification.Convert).OtherPartyId);
                PluginsFixture.WaitUntil(() => contacts.Contacts.Any(c => c.Id == "a0000004") && contacts.FriendApplies.All(a => a.SenderId != "a0000004"));
                contacts.Dispose();
            }
        }

        /// <summary>
        /// A request made while the doctor is logged off waits on the server: once the doctor logs
        /// in again it is among the new friends, with its note and the asker's name.
        /// </summary>
        [Fact]
        public void RequestMadeWhileLoggedOffArrivesAtLogIn()
        {
            _fixture.LogOff();
            using (var sonographer = _fixture.Connect("sonographer", "sono123"))
            {
                sonographer.Send(new ApplyFriendRequest(ApplyType.Friend, "a0000007", "a0000001", "we met at the congress"));
                _fixture.LogIn();
                var contacts = new ContactsTabViewModel();
                LocalApplyFriendInfo request = null;
                PluginsFixture.WaitUntil(() =>
                {
                    contacts.ShowFriendAppliesCommand.Execute(null);
                    return (request = contacts.FriendApplies.FirstOrDefault(a => a.SenderId == "a0000007")) != null;
                });
                Assert.Equal("we met at the congress", request.RequestMessage);
                Assert.Equal("Sonia", request.SenderName);
                contacts.Dispose();
            }
        }

        /// <summary>
        /// The doctor deletes the midwife from her profile: she leaves the doctor's contacts, her
        /// client is told, and the two can no longer chat.
        /// </summary>
        [Fact]
        public void DeletedFriendLeavesBothSides()
        {
            using (var midwife = _fixture.Connect("midwife", "midwife123"))
            {
                var contacts = new ContactsTabViewModel();
                var profile = new ContactProfilePageViewModel("a0000005", "Mira", null);
                PluginsFixture.WaitClosed(profile, () => profile.DeleteCommand.Execute(null));

                Assert.Equal("a0000001", midwife.WaitPush(DeleteFriendNotification.Convert).FriendId);
                PluginsFixture.WaitUntil(() => contacts.Contacts.All(c => c.Id != "a0000005"));
                var chat = AppManager.Instance.GetManager<IMessageManager>().CreateOneToOneChatAsync(new LocalUserAddress { Id = "a0000005" }).Result;
                Assert.Equal(CreateChatTableStatus.NotFriends, chat.CreateChatTableStatus);
                contacts.Dispose();
                profile.Dispose();
            }
        }

        /// <summary>
        /// Asking someone who asked this account first gives their request's id instead of a new
        /// one; asking an unknown user fails with a hint, and the page stays open.
        /// </summary>
        [Fact]
        public void RequestToSomeoneWhoAskedFirstOrToNobody()
        {
            using (var anesthetist = _fixture.Connect("anesthetist", "anest123"))
            {
                var request = new ApplyFriendRequest(ApplyType.Friend, "a0000006", "a0000001", "hi");
                anesthetist.Send(request);
                var result = AppManager.Instance.GetManager<IContactsManager>().ApplyContactAsync("a0000006").Result;
                Assert.Equal(ApplyResult.ApplyAlreadyRequestByOther, result.Result);
                Assert.Equal(request.Id, result.ApplyId);

                var apply = new ApplyFriendPageViewModel("a9999999", false, "nobody");
                var closed = false;
                apply.ClosedRequest += (sender, e) => closed = true;
                apply.SendCommand.Execute(null);
                PluginsFixture.WaitUntil(() => _fixture.Hints.Contains("ApplyFail"));
                Assert.False(closed);
            }
        }
    }
}

using System.Linq;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels;
using Alsaren.miviVel.Protocol.Messages.Client.AddressBook;
using miviVel.Tests.Plugins;
using Xunit;

namespace miviVel.Tests.Community
{
    [Collection("AppManager")]
    public class GroupTests : IClassFixture<CommunityFixture>
    {
        private readonly CommunityFixture _fixture;

        public GroupTests(CommunityFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// The doctor makes a group with the nurse, adds the midwife and removes the nurse; the
        /// group's information follows, and each member is told.
        /// </summary>
        [Fact]
        public void GroupIsCreatedAndItsMembersChange()
        {
            using (var nurse = _fixture.Connect("nurse", "nurse123"))
            using (var midwife = _fixture.Connect("midwife", "midwife123"))
            {
                var groupManager = AppManager.Instance.GetManager<IGroupManager>();
                var create = new AddGroupMemberPageViewModel();
                create.Contacts.Single(c => c.Id == "a0000002").Checked = true;
                PluginsFixture.WaitClosed(create, () => create.ConfirmCommand.Execute(null));
                var groupId = nurse.WaitPush(GroupCreatedNotification.Convert).GroupId;
                var group = groupManager.Groups.Single(g => g.Id == groupId);
                Assert.Equal("doctor,Nurse Ana", group.Name);

                var info = new GroupInfoPageViewModel(group.Id, group.Name);
                info.InitDatasAsync().Wait();
                Assert.True(info.AddMemberCommand.IsVisible);
                Assert.Equal(new[] { "a0000001", "a0000002" }, groupManager.GroupMembers[groupId].Select(m => m.MemberId).OrderBy(i => i));

                var add = new AddGroupMemberPageViewModel(groupId);
                Assert.DoesNotContain(add.Contacts, c => c.Id == "a0000002");
                add.Contacts.Single(c => c.Id == "a0000005").Checked = true;
                PluginsFixture.WaitClosed(add, () => add.ConfirmCommand.Execute(null));
                midwife.WaitPush(GroupCreatedNotification.Convert, n => n.GroupId == groupId);

                var delete = new DeleteGroupMemberPageViewModel(groupId);
                delete.Contacts.Single(c => c.Id == "a0000002").Checked = true;
                PluginsFixture.WaitClosed(delete, () => delete.ConfirmCommand.Execute(null));
                nurse.WaitPush(ConversationMemberRemovedNotification.Convert, n => n.GroupId == groupId);

                var detail = groupManager.GetGroupDetailAsync(groupId).Result;
                Assert.Equal("a0000001", detail.Creator.Id);
                Assert.Equal(new[] { "a0000001", "a0000005" }, detail.Members.Select(m => m.MemberId).OrderBy(i => i));
                info.Dispose();
            }
        }

        /// <summary>
        /// The nurse makes a group with the doctor: its page on the doctor's side lists both
        /// members the first time it opens. The doctor leaves the group from there, and the nurse
        /// is told.
        /// </summary>
        [Fact]
        public void ReceivedGroupShowsItsMembersAndIsLeft()
        {
            using (var nurse = _fixture.Connect("nurse", "nurse123"))
            {
                var groupManager = AppManager.Instance.GetManager<IGroupManager>();
                var groupId = CreateGroupResult.Convert(nurse.Send(new CreateGroupRequest("ward", "a0000002", new[] { "a0000001" }))).GroupId;
                PluginsFixture.WaitUntil(() => groupManager.Groups.Any(g => g.Id == groupId));

                var info = new GroupInfoPageViewModel(groupId, "ward");
                info.InitDatasAsync().Wait();
                Assert.Equal(new[] { "a0000001", "a0000002" }, info.GroupMemberListViewModel.GroupMembers.Select(m => m.MemberId).OrderBy(i => i));

                PluginsFixture.WaitClosed(info, () => info.DeleteCommand.Execute(null));
                Assert.DoesNotContain(groupManager.Groups, g => g.Id == groupId);
                var removed = nurse.WaitPush(ConversationMemberRemovedNotification.Convert, n => n.GroupId == groupId);
                Assert.Equal("a0000001", removed.AccountId);
            }
        }

        /// <summary>
        /// The nurse makes a group with the doctor while the doctor is logged off: once the doctor
        /// is back, its page lists both members the first time it opens.
        /// </summary>
        [Fact]
        public void GroupMadeWhileLoggedOffListsItsMembers()
        {
            using (var nurse = _fixture.Connect("nurse", "nurse123"))
            {
                _fixture.LogOff();
                var groupId = CreateGroupResult.Convert(nurse.Send(new CreateGroupRequest("day ward", "a0000002", new[] { "a0000001" }))).GroupId;
                _fixture.LogIn();
                var groupManager = AppManager.Instance.GetManager<IGroupManager>();
                // The group's table comes as a push, which may be handled after the contact list.
                PluginsFixture.WaitUntil(() => groupManager.Groups.Any(g => g.Id == groupId) && groupManager.GroupMembers.ContainsKey(groupId) && groupManager.GroupMembers[groupId].Count == 2);

                var info = new GroupInfoPageViewModel(groupId, "day ward");
                info.InitDatasAsync().Wait();
                Assert.Equal(new[] { "a0000001", "a0000002" }, info.GroupMemberListViewModel.GroupMembers.Select(m => m.MemberId).OrderBy(i => i));
                info.Dispose();
            }
        }

        /// <summary>
        /// The doctor dismisses a group the doctor made: its page closes, and the group is gone
        /// for the doctor and the nurse alike.
        /// </summary>
        [Fact]
        public void GroupIsDismissedByItsCreator()
        {
            using (var nurse = _fixture.Connect("nurse", "nurse123"))
            {
                var groupManager = AppManager.Instance.GetManager<IGroupManager>();
                var groupId = groupManager.CreateGroupAsync("night shift", new[] { new Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.LocalUserAddress { Id = "a0000002" } }).Result.Id;
                var info = new GroupInfoPageViewModel(groupId, "night shift");
                info.InitDatasAsync().Wait();

                PluginsFixture.WaitClosed(info, () => info.DeleteCommand.Execute(null));
                nurse.WaitPush(GroupDismissedNotification.Convert, n => n.GroupId == groupId);
                PluginsFixture.WaitUntil(() => groupManager.Groups.All(g => g.Id != groupId));
            }
        }

        /// <summary>
        /// A group needs a member picked; one who is not a friend is refused by the server.
        /// </summary>
        [Fact]
        public void GroupWithoutMembersOrWithAStrangerIsNotMade()
        {
            var create = new AddGroupMemberPageViewModel();
            create.ConfirmCommand.Execute(null);
            PluginsFixture.WaitUntil(() => _fixture.Hints.Contains("GroupMemberIsRequired"));

            var outcome = AppManager.Instance.GetManager<IGroupManager>().CreateGroupAsync("strangers",
                new[] { new Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.LocalUserAddress { Id = "a0000006" } }).Result;
            Assert.Equal(Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.CreateGroupStatus.Fail, outcome.CreateGroupStatus);
        }
    }
}

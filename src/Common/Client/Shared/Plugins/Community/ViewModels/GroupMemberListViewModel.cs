/*
 * Lays out a group's members, followed by any operation buttons, as rows of ColumnNums tiles.
 * FillDatas replaces the members and AddButtons adds the add and delete buttons. Each of them
 * rebuilds every line on the main dispatcher, so the two may be called in either order and any
 * number of times.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Models;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    /// <summary>
    /// The members of a group, laid out in lines of ColumnNums tiles; the creator's page adds the
    /// add and delete operations after the members.
    /// </summary>
    public class GroupMemberListViewModel : ViewModel
    {
        /// <summary>
        /// Tiles per line; for example, 7 members plus 2 buttons make 9 tiles, laid out as a line
        /// of 5 and a line of 4.
        /// </summary>
        private const int ColumnNums = 5;

        /// <summary>
        /// Stays empty until AddButtons is called, so a page that never calls it shows members
        /// only.
        /// </summary>
        private readonly List<GroupOperationButton> _buttons = new List<GroupOperationButton>();

        public ObservableCollection<LocalTableMember> GroupMembers { get; } = new ObservableCollection<LocalTableMember>();

        public ObservableCollection<GroupMemberLineViewModel> Lines { get; } = new ObservableCollection<GroupMemberLineViewModel>();

        public GroupMemberListViewModel(string groupId)
        {
        }

        /// <summary>
        /// members is enumerated inside the dispatcher call, not on the caller's thread.
        /// </summary>
        public void FillDatas(IEnumerable<LocalTableMember> members)
        {
            AppManager.Instance.GetManager<IPlatformManager>().MainDispatcher.Invoke(() =>
            {
                GroupMembers.Clear();
                foreach (var member in members)
                {
                    GroupMembers.Add(member);
                }
                UpdateLines();
            });
        }

        public void AddButtons()
        {
            AppManager.Instance.GetManager<IPlatformManager>().MainDispatcher.Invoke(() =>
            {
                // Buttons are added only on the first call; later calls just rebuild the lines.
                if (_buttons.Count == 0)
                {
                    _buttons.Add(new GroupOperationButton("AddMember", "AddMember"));
                    _buttons.Add(new GroupOperationButton("DeleteMember", "DeleteMembers"));
                }
                UpdateLines();
            });
        }

        /// <summary>
        /// Must run on the dispatcher, as both callers ensure. Members come first and buttons last,
        /// mixed together as objects. Each line takes the next ColumnNums tiles through Skip and
        /// Take, so the last line may be short, and zero tiles give no lines at all.
        /// </summary>
        private void UpdateLines()
        {
            Lines.Clear();
            var tiles = GroupMembers.Cast<object>().Concat(_buttons).ToList();
            for (var i = 0; i < tiles.Count; i += ColumnNums)
            {
                var line = new GroupMemberLineViewModel { ColumnNums = ColumnNums };
                line.Initialize(tiles.Skip(i).Take(ColumnNums));
                Lines.Add(line);
            }
        }
    }
}

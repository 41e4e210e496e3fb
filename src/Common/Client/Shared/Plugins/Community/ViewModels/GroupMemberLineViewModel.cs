/*
 * Builds one row of a member grid. Initialize wraps each LocalTableMember model as a
 * GroupMemberViewModel and each GroupOperationButton model as a GroupMemberButtonViewModel, and
 * appends them to Members in input order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Page;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Models;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    public class GroupMemberLineViewModel : ViewModel, ILineViewModel
    {
        #region Implemented Methods

        public int ColumnNums { get; set; }

		public ObservableCollection<GroupMemberBaseViewModel> Members { get; private set; }

		public void Initialize(IEnumerable<object> models)
		{
            // Members is created only on first use and is never cleared, so calling Initialize
            // again appends to the existing items rather than replacing them.
            if (Members == null)
            {
                Members = new ObservableCollection<GroupMemberBaseViewModel>();
            }
            foreach (var m in models)
            {
                // A model of any other type matches neither cast and is skipped without notice.
                var member = m as LocalTableMember;
                if (member != null)
                {
                    Members.Add(new GroupMemberViewModel(member));
                }
                var button = m as GroupOperationButton;
                if (button != null)
                {
                    Members.Add(new GroupMemberButtonViewModel(button));
                }
            }

		}

		#endregion
	}
}

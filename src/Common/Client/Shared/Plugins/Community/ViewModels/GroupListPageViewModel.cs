/*
 * Builds the group list once, in the constructor, by wrapping each group the group manager holds
 * in a GroupAddressViewModel; the list is a snapshot taken at that moment.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    /// <summary>
    /// The groups the account belongs to; touching one opens its information.
    /// </summary>
    public class GroupListPageViewModel : BasePageViewModel, IGroupListPageViewModel
    {
        public ObservableCollection<GroupAddressViewModel> Groups { get; }

        public GroupListPageViewModel()
        {
            // Select is lazy; the ObservableCollection constructor below enumerates it once, so
            // each view model is built exactly once.
            var groups = AppManager.Instance.GetManager<IGroupManager>().Groups.Select(g => new GroupAddressViewModel(g));
            Groups = new ObservableCollection<GroupAddressViewModel>(groups);
        }
    }
}

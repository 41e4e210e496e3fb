using System;
using System.Collections.Generic;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Account.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Account.ViewModels.AssignTerminal
{
    /// <summary>
    /// Picks the organization of a new terminal among those of its city; SelectCommand (with the
    /// organization as parameter) raises OrganizationSelected and closes the page.
    /// </summary>
    public class SelectOrganizationPageViewModel : BasePageViewModel, ISelectOrganizationPageViewModel
    {
        public event EventHandler<OrganizationInfo> OrganizationSelected;

        public IList<OrganizationInfo> Organizations { get; }

        public ButtonCommand SelectCommand { get; }

        public SelectOrganizationPageViewModel(IList<OrganizationInfo> organizations)
        {
            Organizations = organizations ?? new List<OrganizationInfo>();
            SelectCommand = new ButtonCommand(OnSelect, "Select");
        }

        private void OnSelect(object o)
        {
            if (o is OrganizationInfo organizationInfo)
            {
                OrganizationSelected?.Invoke(this, organizationInfo);
                OnClosedRequest();
            }
        }
    }
}

using System.Linq;
using Alsaren.miviVel.Common.Client.Shared.Common.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Account.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Account.ViewModels
{
    /// <summary>
    /// The system settings window, the view model of the System plugin: its tabs, starting with
    /// the server setting (a new server restarts the program).
    /// </summary>
    public class SystemSettingViewModel : TabControlViewModel, ISystemSettingPageViewModel
    {
        public SystemSettingViewModel()
        {
            TabItems.Add(new ServerSettingTabItemViewModel(true));
        }

        /// <summary>
        /// Selects the first (default) tab when asked to, or when no tab is selected yet.
        /// </summary>
        public void SetSelectedTabItem(bool isDefaultPage)
        {
            if (isDefaultPage || SelectedTabItem == null)
            {
                SelectedTabItem = TabItems.FirstOrDefault();
            }
        }
    }
}

using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Account.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Account.ViewModels.AssignTerminal
{
    /// <summary>
    /// The settings page of a terminal just assigned to the account.
    /// </summary>
    public class TerminalSettingPageViewModel : BasePageViewModel, ITerminalSettingPageViewModel
    {
        public TerminalSettingPageViewModel(string terminalUniqueId)
        {
        }
    }
}

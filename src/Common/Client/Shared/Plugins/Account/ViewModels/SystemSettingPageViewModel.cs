using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Account.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Account.ViewModels
{
    /// <summary>
    /// The system settings page of the account page.
    /// </summary>
    public class SystemSettingPageViewModel : BasePageViewModel, ISystemSettingPageViewModel
    {
    }
}

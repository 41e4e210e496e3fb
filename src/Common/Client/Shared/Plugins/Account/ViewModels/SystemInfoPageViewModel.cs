using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Account.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Account.ViewModels
{
    /// <summary>
    /// The page telling about the program.
    /// </summary>
    public class SystemInfoPageViewModel : BasePageViewModel, ISystemInfoPageViewModel
    {
    }
}

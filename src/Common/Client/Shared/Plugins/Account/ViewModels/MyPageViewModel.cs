using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Account.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Account.ViewModels
{
    /// <summary>
    /// The account page, the view model of the My plugin.
    /// </summary>
    public class MyPageViewModel : BasePageViewModel, IMyPageViewModel
    {
    }
}

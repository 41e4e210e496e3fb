using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Account.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Account.ViewModels
{
    /// <summary>
    /// The page of the account's ultrasound terminals.
    /// </summary>
    public class MyTerminalPageViewModel : BasePageViewModel, IMyTerminalPageViewModel
    {
    }
}

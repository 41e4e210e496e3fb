/*
 * Empty marker interface naming the terminal guide page under IPageViewModel.
 */
using Alsaren.IUS.Common.Client.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Guide.Interfaces
{
    public interface ITerminalGuidePageViewModel : IPageViewModel
    {
    }
}

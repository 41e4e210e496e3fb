/*
 * Empty marker interface naming the share terminals page under IPageViewModel.
 */
using Alsaren.IUS.Common.Client.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.LiveUS.Interfaces
{
    public interface IShareTerminalsPageViewModel : IPageViewModel
    {
    }
}

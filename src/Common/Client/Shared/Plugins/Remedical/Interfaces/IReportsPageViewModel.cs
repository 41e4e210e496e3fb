/*
 * Empty marker interface naming the reports page under IPageViewModel.
 */
using Alsaren.IUS.Common.Client.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.Interfaces
{
    public interface IReportsPageViewModel : IPageViewModel
    {
    }
}

/*
 * Names one page view model type; it adds no members to IPageViewModel.
 */
using Alsaren.IUS.Common.Client.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Report.Interfaces
{
    public interface IPatientInfoViewModel : IPageViewModel
    {
    }
}

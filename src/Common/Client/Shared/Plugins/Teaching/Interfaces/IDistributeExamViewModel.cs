/*
 * Names a page view model type and adds no members to IPageViewModel.
 */
using Alsaren.IUS.Common.Client.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Teaching.Interfaces
{
    public interface IDistributeExamViewModel : IPageViewModel
    {
    }
}

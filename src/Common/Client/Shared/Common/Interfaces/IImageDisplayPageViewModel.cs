/*
 * Page view model contract that adds no members to IPageViewModel.
 */
using Alsaren.IUS.Common.Client.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Common.Interfaces
{
    public interface IImageDisplayPageViewModel : IPageViewModel
    {
    }
}

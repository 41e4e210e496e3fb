/*
 * Empty marker interface naming the live US course page, adding nothing.
 */
using Alsaren.IUS.Common.Client.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Training.Interfaces
{
    public interface ILiveUsCoursePageViewModel : IPageViewModel
    {
    }
}

/*
 * Adds no members to IPageViewModel; it only gives this page its own type.
 */
using Alsaren.IUS.Common.Client.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Page
{
    public interface ILoginPageViewModel : IPageViewModel
    {
    }
}

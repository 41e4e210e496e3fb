/*
 * Empty interface extending IPageViewModel; it adds no members of its own.
 */
using Alsaren.IUS.Common.Client.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Account.Interfaces
{
    public interface IMyTerminalPageViewModel : IPageViewModel
    {
    }
}

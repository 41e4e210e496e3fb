/*
 * Empty interface with no base type and no members.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces
{
    public interface IMyMessageViewModel
    {
    }
}

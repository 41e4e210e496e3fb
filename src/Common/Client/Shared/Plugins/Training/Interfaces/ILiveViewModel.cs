/*
 * Empty interface with no members, naming a live view type.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Training.Interfaces
{
    public interface ILiveViewModel
    {
    }
}

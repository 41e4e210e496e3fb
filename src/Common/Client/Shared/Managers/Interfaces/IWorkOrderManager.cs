using Alsaren.IUS.Common.Client;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// The work orders of the signed-in account.
    /// </summary>
    public interface IWorkOrderManager : IClientManager
    {
    }
}

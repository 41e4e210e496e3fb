using Alsaren.IUS.Common.Client;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.WorkOrder
{
    /// <summary>
    /// Registered for the work orders; nothing calls it yet.
    /// </summary>
    public class WorkorderManager : ClientManager, IWorkOrderManager
    {
    }
}

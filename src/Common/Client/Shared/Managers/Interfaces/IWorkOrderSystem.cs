using System;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// Work orders of the signed-in account.
    /// </summary>
    public interface IWorkOrderSystem : IFeature, IDisposable
    {
    }
}

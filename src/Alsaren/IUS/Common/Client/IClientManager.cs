using System;

namespace Alsaren.IUS.Common.Client
{
    /// <summary>
    /// A manager that the app manager registers by type and disposes at shutdown.
    /// </summary>
    public interface IClientManager : IDisposable
    {
    }
}

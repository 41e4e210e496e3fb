using System;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// Checks the server for a newer client package.
    /// </summary>
    public interface IUpgrader
    {
        event EventHandler<NewVersionFoundEventArgs> NewVersionFound;

        void StartCheckNewVersion(bool isManual = false);
    }
}

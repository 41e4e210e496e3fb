using System.Collections.Generic;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// The patches on the server and the terminal versions they apply to. System versions are the
    /// ones the loaded patches name; custom versions are others this account gave a patch.
    /// </summary>
    public interface IPatchManager : IClientManager
    {
        Task<IEnumerable<PatchInfo>> GetPatchesAsync(string keyword);

        Task<bool> RemovePatchesAsync(string patchId);

        Task<bool> UpdatePatchInfoAsync(string patchId, string name, string appVersion, string osVersion, string description);

        IEnumerable<string> GetSystemSoftwareVersions();

        IEnumerable<string> GetCustomSoftwareVersions();

        IEnumerable<string> GetSystemOsVersions();

        IEnumerable<string> GetCustomOsVersions();

        void DeleteSoftVersionInfo(string version);

        void DeleteOsVersionInfo(string version);
    }
}

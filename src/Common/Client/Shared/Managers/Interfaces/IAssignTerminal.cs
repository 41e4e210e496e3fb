/*
 * Declares how the signed-in account gets terminals. It can check whether a terminal name exists,
 * assign a terminal by name and password or by unique id, and add a new terminal with an uploaded
 * cover image. Assignment changes, including ones made by an administrator, arrive through the two
 * events.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AssignTerminal;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.AssignTermianl;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// Assigns terminals to the signed-in account.
    /// </summary>
    public interface IAssignTerminal : IFeature
    {
        event EventHandler<AssignUserTerminalsByAdminArgs> AssignUserTerminalsChanged;

        event EventHandler<AssignTerminalChangedArgs> AssignTerminalChanged;

        Task<byte[]> GetCoverImageAsync(string storageUrl, string fileId);

        Task<CheckTerminalResultInfo> CheckTerminalIsExistAsync(string terminalName);

        Task<AssignResult> AssignTerminalAsync(string terminalName, string terminalPassword);

        Task<AssignUserTerminalByUniqueIdResult2> AssignTerminalByUniqueIdAsync(string uniqueId);

        Task<string> UploadCoverImageAsync(byte[] imageData);

        Task<AddTerminalResultInfo> AddNewTerminalAsync(NewTerminalInfo info, string fileToken);

        /// <summary>
        /// Organizations are looked up by country, province and city names together.
        /// </summary>
        Task<IEnumerable<OrganizationInfo>> GetOrganizationInfosAsync(string countryName, string provinceName, string cityName);
    }
}

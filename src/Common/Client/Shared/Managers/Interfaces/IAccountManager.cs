using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Args;
using Alsaren.IUS.Common.Client;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AssignTerminal;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// The signed-in account: its details and features, and the terminals assigned to it.
    /// </summary>
    public interface IAccountManager : IClientManager, ILoadDataBeforeShowMainPageManager
    {
        event EventHandler<AccountDetailUpdatedArgs> AccountDetailUpdated;

        event EventHandler<CollectionChangedArgs<Feature>> FeatureCollectionChanged;

        /// <summary>
        /// The live terminal list was read again; the flag tells whether listeners should show it.
        /// </summary>
        event EventHandler<bool> SearchLiveTerminalsChanged;

        event EventHandler<TerminalInfo> SearchLiveTerminalsAdd;

        event EventHandler<TerminalInfo> SearchLiveTerminalsRemove;

        AccountDetail CurrentAccountDetail { get; }

        IList<TerminalInfo> Terminals { get; }

        /// <summary>
        /// The terminals found by the last RefreshTerminalsAsync.
        /// </summary>
        IEnumerable<TerminalInfo> LiveTerminals { get; }

        bool IsVisitor { get; }

        bool IsRecorder { get; }

        void LoadDataAfterShowMainPage();

        Task<CheckResult> IsTerminalExistingAsync(string terminalName);

        Task<AssignResult> AssignTerminalAsync(string terminalName, string password);

        Task<byte[]> GetCoverImageAsync(string fileToken, bool isThumb);

        Task<bool> RefreshTerminalsAsync(string searchWord, bool changed);

        /// <summary>
        /// A long request of the terminal pages started (false) or ended (true).
        /// </summary>
        event EventHandler<bool> RequestFinished;

        event EventHandler<TerminalCoverIamgeChangedArgs> TermianlCoverChanged;

        event EventHandler<TerminalInfoChangedArgs> TermianlInfoChanged;

        Task<bool> ChangeAccountInfoAsync(string nickName, GenderType genderType, string region, string hospital, string department);

        /// <summary>
        /// The picture at filePath becomes the account's avatar.
        /// </summary>
        Task<bool> ChangeAccountAvatarAsync(string filePath);

        Task<AssignTerminalResult> AssignTerminalByUniqueIdAsync(string uniqueId);

        Task<IEnumerable<OrganizationInfo>> GetOrganizationInfosAsync(string countryName, string provinceName, string cityName);

        /// <summary>
        /// Creates a terminal with a picked cover picture (the edited picture is uploaded, else
        /// the original) or with none.
        /// </summary>
        Task<AssignResult> AddNewTermianlAsync(NewTerminalInfo info, byte[] originalCoverImage, byte[] coverImage);

        /// <summary>
        /// Creates a terminal whose cover is the named recommended poster.
        /// </summary>
        Task<AssignResult> AddNewTermianlAsync(NewTerminalInfo info, string recommendedPosterName);
    }
}

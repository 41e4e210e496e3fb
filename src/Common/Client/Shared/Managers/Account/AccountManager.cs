/*
 * Keeps the signed-in account's details, feature list and terminal lists, loaded from the cloud
 * client and then updated from its events. _terminals is the full assigned list and _liveTerminals
 * is the latest search result. A successful assign or add refreshes with an empty search word and
 * then copies the result into _terminals. Feature updates are compared by Id, so listeners hear
 * only what was added or removed. Cover images are fetched once, stored locally by file token, and
 * served from there afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Args;
using Alsaren.IUS.Common.Client;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Storage;
using Alsaren.IUS.Common.Network.Tcp;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AssignTerminal;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Account
{
    /// <summary>
    /// The signed-in account's details, features and terminals, read from the server after the
    /// main page shows and kept up to date from the server's terminal notices. Cover images are
    /// kept on this computer once downloaded.
    /// </summary>
    public class AccountManager : ClientManager, IAccountManager
    {
        /// <summary>
        /// These sizes are passed to CreateImageThumbnail for cover thumbnails and for the account
        /// avatar.
        /// </summary>
        private const int ThumbnailWidth = 160;
        private const int ThumbnailHeight = 120;
        private const int AvatarSize = 120;

        private readonly IvCloudClientManager _cloudClientManager;
        private readonly ILocalDataManager _localDataManager;
        private readonly IPlatformManager _platformManager;
        /// <summary>
        /// Both terminal lists are replaced rather than edited in place. A caller holding an
        /// earlier Terminals or LiveTerminals reference therefore keeps seeing the old list.
        /// </summary>
        private List<TerminalInfo> _terminals = new List<TerminalInfo>();
        private List<TerminalInfo> _liveTerminals = new List<TerminalInfo>();
        private List<Feature> _features = new List<Feature>();

        public event EventHandler<AccountDetailUpdatedArgs> AccountDetailUpdated;

        public event EventHandler<CollectionChangedArgs<Feature>> FeatureCollectionChanged;

        public event EventHandler<bool> SearchLiveTerminalsChanged;

        public event EventHandler<TerminalInfo> SearchLiveTerminalsAdd;

        public event EventHandler<TerminalInfo> SearchLiveTerminalsRemove;

        public AccountDetail CurrentAccountDetail { get; private set; }

        public IList<TerminalInfo> Terminals => _terminals;

        public IEnumerable<TerminalInfo> LiveTerminals => _liveTerminals;

        /// <summary>
        /// While no details are loaded, the account is neither a visitor nor a recorder.
        /// </summary>
        public bool IsVisitor => CurrentAccountDetail?.UserType == UserTypes.Vistor;

        /// <summary>
        /// A teacher's client records the courses it gives.
        /// </summary>
        public bool IsRecorder => CurrentAccountDetail?.RoleType == RoleType.Teacher;

        public AccountManager()
        {
            _cloudClientManager = AppManager.Instance.GetManager<IvCloudClientManager>();
            _localDataManager = AppManager.Instance.GetManager<ILocalDataManager>();
            _platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            // These subscriptions last for the manager's lifetime and are removed in
            // OnDisposeManagedResource.
            _cloudClientManager.Account.FeatureChanged += OnFeatureChanged;
            _cloudClientManager.AssignTerminal.AssignTerminalChanged += OnAssignTerminalChanged;
            _cloudClientManager.AssignTerminal.AssignUserTerminalsChanged += OnAssignUserTerminalsChanged;
        }

        /// <summary>
        /// Forgets the account that was shown before, so nothing of it is left for the account now
        /// signed in.
        /// </summary>
        public void LoadDataBeforeShowMainPage()
        {
            CurrentAccountDetail = null;
            _terminals = new List<TerminalInfo>();
            _liveTerminals = new List<TerminalInfo>();
            // Passing an empty list reports every previously known feature as removed.
            UpdateFeatures(new List<Feature>());
        }

        public void LoadDataAfterShowMainPage()
        {
            try
            {
                var accountDetail = _cloudClientManager.Account.GetCurrentAccountDetails();
                // When no details come back, the reset state from before the page was shown stays
                // in place.
                if (accountDetail == null)
                {
                    Logger.WriteLineWarn("AccountManager: the account details could not be read");
                    return;
                }
                CurrentAccountDetail = accountDetail;
                // _liveTerminals gets its own copy so a later search can replace it without
                // touching _terminals.
                _terminals = accountDetail.Terminals?.ToList() ?? new List<TerminalInfo>();
                _liveTerminals = _terminals.ToList();
                UpdateFeatures(accountDetail.Features ?? new List<Feature>());
                AccountDetailUpdated?.Invoke(this, new AccountDetailUpdatedArgs(new List<AccountDetailItem>
                {
                    new AccountDetailItem(AccountItemType.UserName, accountDetail.Name),
                    new AccountDetailItem(AccountItemType.NickName, accountDetail.NickName),
                    new AccountDetailItem(AccountItemType.FullName, accountDetail.FullName),
                    new AccountDetailItem(AccountItemType.SmallAvatar, accountDetail.SmallAvatar)
                }));
                // The live list is announced as changed only after the details event has gone out.
                SearchLiveTerminalsChanged?.Invoke(this, true);
            }
            catch (Exception e)
            {
                // Any failure is logged and swallowed, leaving whatever state had been set before
                // the exception.
                Logger.WriteLineError($"AccountManager load account details failed: {e}");
            }
        }

        public async Task<CheckResult> IsTerminalExistingAsync(string terminalName)
        {
            var result = await _cloudClientManager.AssignTerminal.CheckTerminalIsExistAsync(terminalName);
            return result.Result;
        }

        public async Task<AssignResult> AssignTerminalAsync(string terminalName, string password)
        {
            var result = await _cloudClientManager.AssignTerminal.AssignTerminalAsync(terminalName, password);
            if (result == AssignResult.Success)
            {
                // An empty search word reads the full assigned list. The refresh must finish
                // before that result is copied into _terminals.
                await RefreshTerminalsAsync(string.Empty, true);
                _terminals = _liveTerminals.ToList();
            }
            return result;
        }

        /// <summary>
        /// The picture is downloaded once and then read from this computer; a thumbnail is made
        /// from the kept file.
        /// </summary>
        public async Task<byte[]> GetCoverImageAsync(string fileToken, bool isThumb)
        {
            // The local store is keyed by the file token, so each cover is downloaded at most
            // once.
            var image = _localDataManager.Get<TerminalImageData>(fileToken);
            if (image == null)
            {
                var storageUrl = _cloudClientManager.Account.GetStorageUrl();
                var bytes = await _cloudClientManager.AssignTerminal.GetCoverImageAsync(storageUrl, fileToken);
                if (bytes == null || bytes.Length == 0)
                {
                    // A null or empty download is returned as it is, and nothing is stored.
                    return bytes;
                }
                _localDataManager.Store(new TerminalImageData { Id = fileToken, ImageDatas = bytes });
                // The entry is read back after storing because the thumbnail below works from
                // image.FilePath, not from the bytes.
                image = _localDataManager.Get<TerminalImageData>(fileToken);
            }
            if (isThumb)
            {
                // Thumbnails are not kept; one is made from the stored file on every call.
                return _platformManager.ImageHelper.CreateImageThumbnail(image.FilePath, ThumbnailWidth, ThumbnailHeight, true);
            }
            return image.ImageDatas;
        }

        /// <summary>
        /// Reads the assigned terminals that match searchWord again; false when the server gave
        /// no list.
        /// </summary>
        public async Task<bool> RefreshTerminalsAsync(string searchWord, bool changed)
        {
            var terminals = await _cloudClientManager.Account.GetAssignedTerminalsAsync(searchWord);
            if (terminals == null)
            {
                // A null list leaves both terminal lists as they were and raises no event.
                return false;
            }
            // Only the search result changes here, and callers that need the full list copy it
            // into _terminals themselves.
            _liveTerminals = terminals.ToList();
            SearchLiveTerminalsChanged?.Invoke(this, changed);
            return true;
        }

        public event EventHandler<bool> RequestFinished;

        public event EventHandler<TerminalCoverIamgeChangedArgs> TermianlCoverChanged;

        public event EventHandler<TerminalInfoChangedArgs> TermianlInfoChanged;

        public async Task<bool> ChangeAccountInfoAsync(string nickName, GenderType genderType, string region, string hospital, string department)
        {
            var changed = await _cloudClientManager.Account.ChangeAccountInfoAsync(nickName, genderType, region, hospital, department);
            // The local copy is updated only when the server accepted the change and details are
            // loaded. The event carries just the nickname.
            if (changed && CurrentAccountDetail != null)
            {
                CurrentAccountDetail.NickName = nickName;
                CurrentAccountDetail.GenderType = genderType;
                CurrentAccountDetail.Region = region;
                CurrentAccountDetail.Hospital = hospital;
                CurrentAccountDetail.Department = department;
                AccountDetailUpdated?.Invoke(this, new AccountDetailUpdatedArgs(new List<AccountDetailItem>
                {
                    new AccountDetailItem(AccountItemType.NickName, nickName)
                }));
            }
            return changed;
        }

        /// <summary>
        /// The picture goes to the storage server; the account keeps its token and a small copy.
        /// </summary>
        public async Task<bool> ChangeAccountAvatarAsync(string filePath)
        {
            try
            {
                // The full image is uploaded, while the small copy made from the same file is what
                // the account record stores.
                var image = _platformManager.ImageHelper.LoadGalleryImage(filePath);
                var smallAvatar = _platformManager.ImageHelper.CreateImageThumbnail(filePath, AvatarSize, AvatarSize, true);
                var token = await StorageHelper.UploadFileAsync(new TcpCreator(_cloudClientManager.Account.GetStorageUrl()), image, _cloudClientManager.Account.AccountId, null, null);
                // An empty token or a refused change returns false before anything local is
                // touched.
                if (string.IsNullOrEmpty(token) || !await _cloudClientManager.Account.ChangeAvatarAsync(smallAvatar, token))
                {
                    return false;
                }
                if (CurrentAccountDetail != null)
                {
                    CurrentAccountDetail.AvatarImageToken = token;
                    CurrentAccountDetail.SmallAvatar = smallAvatar;
                }
                // The avatar event is raised even when no details were loaded.
                AccountDetailUpdated?.Invoke(this, new AccountDetailUpdatedArgs(new List<AccountDetailItem>
                {
                    new AccountDetailItem(AccountItemType.SmallAvatar, smallAvatar)
                }));
                return true;
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"AccountManager change avatar failed: {e}");
                return false;
            }
        }

        public async Task<AssignTerminalResult> AssignTerminalByUniqueIdAsync(string uniqueId)
        {
            var result = await _cloudClientManager.AssignTerminal.AssignTerminalByUniqueIdAsync(uniqueId);
            if (result == null)
            {
                // No reply is treated as a request timeout, and editing is not allowed.
                return new AssignTerminalResult(AssignResult.RequestTimeOut, false);
            }
            if (result.AssignResult == AssignResult.Success)
            {
                await RefreshTerminalsAsync(string.Empty, true);
                _terminals = _liveTerminals.ToList();
            }
            return new AssignTerminalResult(result.AssignResult, result.CanEditInfo);
        }

        public Task<IEnumerable<OrganizationInfo>> GetOrganizationInfosAsync(string countryName, string provinceName, string cityName)
        {
            return _cloudClientManager.AssignTerminal.GetOrganizationInfosAsync(countryName, provinceName, cityName);
        }

        public async Task<AssignResult> AddNewTermianlAsync(NewTerminalInfo info, byte[] originalCoverImage, byte[] coverImage)
        {
            // Listeners get false before the work and true in the finally block, so the pair is
            // raised even when an exception escapes.
            RequestFinished?.Invoke(this, false);
            try
            {
                // The edited cover wins over the original. For example, with both null the upload
                // still runs, and an empty token is then passed on without failing.
                var cover = coverImage ?? originalCoverImage;
                var fileToken = await _cloudClientManager.AssignTerminal.UploadCoverImageAsync(cover);
                if (cover != null && cover.Length > 0 && string.IsNullOrEmpty(fileToken))
                {
                    return AssignResult.UploadCoverFail;
                }
                return await AddTerminalAsync(info, fileToken);
            }
            finally
            {
                RequestFinished?.Invoke(this, true);
            }
        }

        public async Task<AssignResult> AddNewTermianlAsync(NewTerminalInfo info, string recommendedPosterName)
        {
            RequestFinished?.Invoke(this, false);
            try
            {
                // Here the recommended poster name goes to the server in place of an uploaded file
                // token.
                return await AddTerminalAsync(info, recommendedPosterName);
            }
            finally
            {
                RequestFinished?.Invoke(this, true);
            }
        }

        private async Task<AssignResult> AddTerminalAsync(NewTerminalInfo info, string fileToken)
        {
            var result = await _cloudClientManager.AssignTerminal.AddNewTerminalAsync(info, fileToken);
            if (result.Result == AssignResult.Success)
            {
                // Success refreshes with an empty search word and then copies the result into
                // _terminals, as the assign methods do.
                await RefreshTerminalsAsync(string.Empty, true);
                _terminals = _liveTerminals.ToList();
            }
            return result.Result;
        }

        private void OnFeatureChanged(object sender, IEnumerable<Feature> features)
        {
            // The event's features are copied into a list that becomes the new _features.
            UpdateFeatures(features.ToList());
        }

        private void UpdateFeatures(List<Feature> features)
        {
            // The sets are compared by Id only. For example, old Ids {1, 2} and new Ids {2, 3}
            // report 1 as removed and 3 as added.
            var removed = _features.Where(f => features.All(n => n.Id != f.Id)).ToList();
            var added = features.Where(f => _features.All(o => o.Id != f.Id)).ToList();
            // The new list is kept even when no Id changed, so updates to other fields are stored
            // without raising an event.
            _features = features;
            if (removed.Any() || added.Any())
            {
                FeatureCollectionChanged?.Invoke(this, new CollectionChangedArgs<Feature>(removed, added));
            }
        }

        private void OnAssignTerminalChanged(object sender, AssignTerminalChangedArgs e)
        {
            var terminal = e.TerminalInfo;
            // Any entry with the same Id is dropped first, so an add never duplicates a terminal
            // and an update moves it to the end.
            _terminals = _terminals.Where(t => t.Id != terminal.Id).ToList();
            _liveTerminals = _liveTerminals.Where(t => t.Id != terminal.Id).ToList();
            if (e.IsAdd)
            {
                _terminals.Add(terminal);
                _liveTerminals.Add(terminal);
                SearchLiveTerminalsAdd?.Invoke(this, terminal);
            }
            else
            {
                // The remove event is raised even if the terminal was not in either list.
                SearchLiveTerminalsRemove?.Invoke(this, terminal);
            }
        }

        private void OnAssignUserTerminalsChanged(object sender, AssignUserTerminalsByAdminArgs e)
        {
            // Each list gets its own copy of the admin's assignment so later edits to one do not
            // affect the other.
            _terminals = e.Terminals.ToList();
            _liveTerminals = e.Terminals.ToList();
            SearchLiveTerminalsChanged?.Invoke(this, true);
        }

        protected override void OnDisposeManagedResource()
        {
            // This mirrors the constructor so a disposed manager no longer reacts to cloud events.
            _cloudClientManager.Account.FeatureChanged -= OnFeatureChanged;
            _cloudClientManager.AssignTerminal.AssignTerminalChanged -= OnAssignTerminalChanged;
            _cloudClientManager.AssignTerminal.AssignUserTerminalsChanged -= OnAssignUserTerminalsChanged;
        }
    }
}

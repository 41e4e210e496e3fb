/*
 * Represents one group row in a group list. It exposes name, id, a default avatar and a pinyin
 * form of the name from a LocalGroupAddress. Tapping the row opens the group info page and then
 * loads its data. The base class's asynchronous delete is implemented here by dismissing the group
 * when the current account created it and exiting it otherwise. HandleDeleteGroup signals true
 * when the delete starts and false when it ends, whether it succeeds or fails.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    using System;
    using System.Threading.Tasks;
    using System.Windows.Input;

    using Alsaren.IUS.Common.Client.ViewModels;
    using Alsaren.IUS.Common.Log;
    using Alsaren.IUS.Common.Utilities;
    using Alsaren.miviVel.Common.Client.Shared.Common.Commands;
    using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
    using Alsaren.miviVel.Common.Client.Shared.Managers;
    using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
    using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
    using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;
    using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Utilities;

    class GroupListCellViewModel : DeletedViewModel
    {
        private readonly IGroupManager _groupManager;
        private readonly IUIManager _uiManager;

        public LocalGroupAddress GroupAddress { get; }

        public string Name => this.GroupAddress.DisplayName;

        public string Id => this.GroupAddress.Id;

        /// <summary>
        /// Every read calls the loader and returns the default group avatar, whatever group this
        /// is.
        /// </summary>
        public byte[] Avatar => LoadImageHelper.LoadDefaultGroupAvatar();

        /// <summary>
        /// Recomputed from DisplayName on every read.
        /// </summary>
        public string DisplayPinYinName => PinYinConverter.Get(this.GroupAddress.DisplayName);

        public ICommand TappedCommand { get; }

        /// <summary>
        /// Carries true when a delete starts and false once it ends, even when it fails.
        /// </summary>
        public event EventHandler<bool> HandleDeleteGroup;

        public GroupListCellViewModel(LocalGroupAddress address, Action beginAction, Action endAction) : base(beginAction, endAction)
        {
            this.GroupAddress = address;
            this._groupManager = AppManager.Instance.GetManager<IGroupManager>();
            this._uiManager = AppManager.Instance.GetManager<IUIManager>();
            this.TappedCommand = new RelayCommand(this.OnTappedCommand);
            this.IsAsyncDelete = true;
        }

        private async void OnTappedCommand()
        {
            // The page is shown before InitDatasAsync runs, so it appears first and fills in once
            // members and details have loaded.
            var viewModel = new GroupInfoPageViewModel(this.GroupAddress.Id, this.GroupAddress.DisplayName);
            await this._uiManager.ShowPageAsync<IGroupInfoPageViewModel>(viewModel);
            await viewModel.InitDatasAsync();
        }

        protected override async Task ExecuteDeleteAsync()
        {
            try
            {
                var localDataManager = AppManager.Instance.GetManager<ILocalDataManager>();
                // Signals the start before the detail request, so listeners can react during the
                // network wait.
                this.OnHandleDeleteGroup(true);
                var groupDetail = await this._groupManager.GetGroupDetailAsync(this.GroupAddress.Id);
                // When the detail is null, the code falls through to exiting the group. Only a
                // creator id matching the current account dismisses it.
                if (groupDetail != null && groupDetail.Creator.Id == localDataManager.AccountId)
                {
                    await this._groupManager.DismissGroupAsync(this.GroupAddress.Id);
                }
                else
                {
                    await this._groupManager.ExitGroupAsync(this.GroupAddress.Id);
                }
            }
            finally
            {
                // The finally guarantees the end signal even when fetching, dismissing or exiting
                // throws.
                this.OnHandleDeleteGroup(false);
            }
        }

        private void OnHandleDeleteGroup(bool status)
        {
            this.HandleDeleteGroup?.Invoke(this, status);
        }
    }
}

/*
 * Backs the patch management page: a list of patches from the patch manager, a search bar, and
 * commands to delete, refresh, edit and upload. Loading, searching and refreshing each fetch
 * patches for a filter text and fill PatchInfos with new PatchInfoViewModels. Delete acts on
 * SelectPatch after a confirmation. Edit and upload open their own pages over this one: edits
 * write back into the selected row's view model, and a successful upload triggers a refresh.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Plugins.AfterSales.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Managers;
    using Managers.Interfaces;
    using Alsaren.IUS.Common.Client.Enums;
    using Alsaren.IUS.Common.Client.ViewModels;
    using Alsaren.IUS.Common.Log;
    using Alsaren.miviVel.Common.Client.Shared.Common.ViewModels;
    using Alsaren.miviVel.Common.Client.Shared.Plugins.AfterSales.Interfaces;

    public class PatchManagementPageViewModel : ModalPageViewModel, IPatchManagementPageViewModel
    {
        #region Fields

        private readonly IPatchManager _patchManager;

        private readonly IUIManager _uiManager;

        /// <summary>
        /// The row chosen in the list. Delete uses its Patch.Id, and edit hands this same instance
        /// to the edit page.
        /// </summary>
        private PatchInfoViewModel _selectPatch;

        #endregion Fields

        #region Properties

        public ObservableCollection<PatchInfoViewModel> PatchInfos { get; set; }

        public PrimarySearchBarViewModel PrimarySearchBar { get; }

        public PatchInfoViewModel SelectPatch
        {
            get
            {
                return this._selectPatch;
            }

            set
            {
                if (this._selectPatch != value)
                {
                    this._selectPatch = value;
                    this.OnPropertyChanged(() => this.SelectPatch);
                }
            }
        }

        public ButtonCommand DeleteCommand { get; }

        public ButtonCommand RefreshCommand { get; }

        public ButtonCommand EditCommand { get; }

        public ButtonCommand UploadCommand { get; }

        #endregion Properties

        #region Constructors

        public PatchManagementPageViewModel()
        {
            this._patchManager = AppManager.Instance.GetManager<IPatchManager>();
            this._uiManager = AppManager.Instance.GetManager<IUIManager>();

            this.DeleteCommand = new ButtonCommand(this.OnDeleteCommand, "Delete");
            this.RefreshCommand = new ButtonCommand(this.OnRefreshCommand, "Refresh");
            this.EditCommand = new ButtonCommand(this.OnEditCommand, "Edit");
            this.UploadCommand = new ButtonCommand(this.OnUploadCommand, "Upload");
            // Created before Initialize runs, since Initialize adds rows to it.
            this.PatchInfos = new ObservableCollection<PatchInfoViewModel>();
            this.PrimarySearchBar = new PrimarySearchBarViewModel(this.OnSearchCommand);

            // Initialize is async void, so the constructor returns before the first load finishes
            // and the rows arrive later.
            this.Initialize();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// An empty filter is passed to the manager. Rows are added without clearing the list
        /// first, and errors are logged while leaving the list as it was.
        /// </summary>
        public async void Initialize()
        {
            try
            {
                this.IsBusy = true;

                var patchInfos = await this._patchManager.GetPatchesAsync(string.Empty);
                if (patchInfos.Count() > 0)
                {
                    foreach (var patch in patchInfos)
                    {
                        this.PatchInfos.Add(new PatchInfoViewModel(patch));
                    }
                }
            }

            catch (Exception ex)
            {
                Logger.WriteLineError($"Initialize PatchManagementPageViewModel error:{ex}");
            }

            finally
            {
                this.IsBusy = false;
            }
        }

        private async void OnDeleteCommand(object obj)
        {
            try
            {
                this.IsBusy = true;

                var pageSource = this._uiManager.GetCachedPage(typeof(IPatchManagementPageViewModel));
                var result = await this._uiManager.ShowMessageBoxAsync("DeletePatch", "DeletePatchMessage", MessageBoxButtonEnum.YesNo, pageSource, "Cancel", "OK");
                // Only a Yes result goes on to delete; any other answer leaves the list untouched.
                if (result == MessageBoxResult.Yes)
                {
                    var isSuccessfullyRemovePatch = await this._patchManager.RemovePatchesAsync(this._selectPatch.Patch.Id);
                    if (isSuccessfullyRemovePatch)
                    {
                        // The row is removed locally only after the manager reports success. The
                        // selection is then cleared so later commands don't act on the removed
                        // patch.
                        this.PatchInfos.Remove(this.SelectPatch);
                        this.SelectPatch = null;
                        this._uiManager.ShowHintMessage("DeletePatchSuccess");
                        return;
                    }

                    this._uiManager.ShowHintMessage("DeletePatchFailed");
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Delete patch error:{ex}");
            }
            finally
            {
                this.IsBusy = false;
            }
        }

        private async void OnSearchCommand()
        {
            try
            {
                this.IsBusy = true;

                var searchText = this.PrimarySearchBar.SearchBarText ?? string.Empty;
                var patchInfos = await this._patchManager.GetPatchesAsync(searchText);
                // Clear runs after the fetch completes, so the old rows stay visible while waiting
                // and remain if the fetch throws. A null search text is sent as an empty filter.
                this.PatchInfos.Clear();
                if (patchInfos.Count() > 0)
                {
                    foreach (var patch in patchInfos)
                    {
                        this.PatchInfos.Add(new PatchInfoViewModel(patch));
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Search patch error:{ex}");
            }
            finally
            {
                this.IsBusy = false;
            }
        }

        /// <summary>
        /// Same steps as a search with the current search bar text, so a refresh keeps the active
        /// filter.
        /// </summary>
        private async void OnRefreshCommand(object obj)
        {
            try
            {
                this.IsBusy = true;

                var searchText = this.PrimarySearchBar.SearchBarText ?? string.Empty;
                var patchInfos = await this._patchManager.GetPatchesAsync(searchText);
                this.PatchInfos.Clear();
                if (patchInfos.Count() > 0)
                {
                    foreach (var patch in patchInfos)
                    {
                        this.PatchInfos.Add(new PatchInfoViewModel(patch));
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Refresh patch error:{ex}");
            }
            finally
            {
                this.IsBusy = false;
            }
        }

        private async void OnUploadCommand(object obj)
        {
            try
            {
                var uploadPatchViewModel = new UploadPatchPageViewModel();
                // This handler refreshes the list when the upload page reports a created patch.
                uploadPatchViewModel.CreatePatchSucessEvent += this.OnCreatePatchSucessEvent;
                await this._uiManager.ShowPageAsync<IUploadPatchPageViewModel>(uploadPatchViewModel, false, true, typeof(IPatchManagementPageViewModel));
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Upload patch error:{ex}");
            }
        }

        private void OnCreatePatchSucessEvent(object sender, EventArgs e)
        {
            // The command argument is unused, so null is passed.
            this.OnRefreshCommand(null);
        }

        private async void OnEditCommand(object obj)
        {
            try
            {
                // The edit page gets the same PatchInfoViewModel as the list row, so a successful
                // commit there updates the row in place without a refresh.
                await this._uiManager.ShowPageAsync<IEditPatchPageViewModel>(new EditPatchPageViewModel(this.SelectPatch), false, true, typeof(IPatchManagementPageViewModel));
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Edit patch error:{ex}");
            }
        }

        #endregion Methods
    }
}

/*
 * Lists the patches available for a fixed set of terminals and lets the user choose one. The
 * constructor copies the terminals and starts an unfiltered load. Search and refresh fetch the
 * list again from the manager and keep patches whose name, description or minimum or maximum
 * version contains the search text, ignoring case. OK asks the page to close and, only if a patch
 * is selected, raises SelectedPatch with that patch's PatchInfo. IsBusy is held true during each
 * load.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales;
using Alsaren.miviVel.Common.Client.Shared.Plugins.AfterSales.Interfaces;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.AfterSales.ViewModels
{
    public class SelectPatchPageViewModel : BasePageViewModel, ISelectPatchPageViewModel
    {
        private readonly IRemoteManagementManager _remoteManagementManager;

        private PatchInfoViewModel _selectPatch;

        private readonly List<TerminalDetail> _terminals;

        public ObservableCollection<PatchInfoViewModel> PatchInfos { get; set; }

        public PatchInfoViewModel SelectPatch
        {
            get => _selectPatch;
            set
            {
                if (_selectPatch != value)
                {
                    _selectPatch = value;
                    OnPropertyChanged(() => SelectPatch);
                }
            }
        }

        public event EventHandler<PatchInfo> SelectedPatch;

        public PrimarySearchBarViewModel PrimarySearchBar { get; }

        private void OnSelectedPatch()
        {
            // Handlers receive the underlying PatchInfo, not the view model. This is only called
            // when SelectPatch is non-null.
            SelectedPatch?.Invoke(this, SelectPatch.Patch);
        }

        public ButtonCommand RefreshCommand {get;}
        public ButtonCommand OkCommand {get;}

        public SelectPatchPageViewModel(IEnumerable<TerminalDetail> terminalDetails)
        {
            _remoteManagementManager = AppManager.Instance.GetManager<IRemoteManagementManager>();
            PatchInfos = new ObservableCollection<PatchInfoViewModel>();

            OkCommand = new ButtonCommand(OnOkCommand, "OK", null);
            // Copying enumerates terminalDetails once and keeps later changes to the caller's
            // sequence out of every fetch.
            _terminals = new List<TerminalDetail>(terminalDetails);

            PrimarySearchBar = new PrimarySearchBarViewModel(OnSearchCommand);
            RefreshCommand = new ButtonCommand(OnRefreshCommand, "Refresh", null);

            // async void, so the constructor returns before any patches arrive. Load errors are
            // only logged.
            GetAvailablePatchs();
        }

        private async void OnSearchCommand()
        {
            await UpdatePatchInfos();
        }

        private async void OnRefreshCommand(object obj)
        {
            await UpdatePatchInfos();
        }
        private async Task UpdatePatchInfos()
        {
            try
            {
                IsBusy = true;
                // A null search text becomes an empty key, and since every string contains "", an
                // empty search keeps all patches.
                var skey = (PrimarySearchBar.SearchBarText ?? string.Empty).ToLower();

                // Each search fetches the list from the manager again instead of filtering the
                // items already shown.
                var result = await _remoteManagementManager.GetPatchesAsync(_terminals);

                // The list is cleared only after the fetch returns, so a failed fetch leaves the
                // old items in place.
                PatchInfos.Clear();
                if (!result.Any())
                {
                    return;
                }
                var patchInfos = new List<PatchInfo>();
                foreach (var info in result)
                {
                    if (ValidPatch(info, skey))
                    {
                        patchInfos.Add(info);
                    }
                }

                if (!patchInfos.Any())
                {
                    return;
                }

                foreach (var patchInfo in patchInfos)
                {
                    PatchInfos.Add(new PatchInfoViewModel(patchInfo));
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Refresh patch error:{ex}");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// ToLower is called on each field that gets checked, so those fields must be non-null. An
        /// exception here is logged by UpdatePatchInfos after PatchInfos was cleared, so the list
        /// stays empty. The checks stop at the first field that matches.
        /// </summary>
        private bool ValidPatch(PatchInfo info, string key)
        {
            return  info.PatchName.ToLower().Contains(key) ||
                    info.Description.ToLower().Contains(key) ||
                    info.MinVersion.ToLower().Contains(key) || 
                    info.MaxVersion.ToLower().Contains(key);
        }

        private async void GetAvailablePatchs()
        {
            try
            {
                IsBusy = true;
                var avaliablePatch = await _remoteManagementManager.GetPatchesAsync(_terminals);

                // The initial load adds to PatchInfos without clearing it and applies no search
                // filter.
                if (avaliablePatch.Count()>0)
                {
                    foreach (var patch in avaliablePatch)
                    {
                        PatchInfos.Add(new PatchInfoViewModel(patch));
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"GetAvailablePatchs error:{ex}");
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void OnOkCommand(object obj)
        {
            // The close request comes first, and the event is raised only when a patch is
            // selected.
            OnClosedRequest();
            if (SelectPatch != null)
            {
                OnSelectedPatch();
            }
        }
    }
}

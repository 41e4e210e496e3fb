/*
 * Presents the remote exam data as groups filled by the base class's AddItems and keeps them in
 * step with ExamDataManager's collection-changed event. Removed items are taken out of their group
 * on the main dispatcher, and added items go through AddItems. Open and Open3D act on the first
 * selected item, searching flat group items before carotid child-group items, and a single click
 * decides whether Open3D is offered. Toggling grouping by application clears every group and
 * replays the manager's full list as added items. The subscription made in the constructor is
 * removed in OnDispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Args;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels.Carotid3D;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels
{
    public sealed class ExamDatasViewModel : ExamRecordInfoViewModelBase
    {
        public ButtonCommand DownloadCommand { get; }
        public ButtonCommand RefreshCommand { get; }
        public ButtonCommand OpenCommand { get; }
        public ButtonCommand Open3DCommand { get; }

        public ExamDatasViewModel()
        {
            Description = "Remote";
            DownloadCommand = new ButtonCommand(OnExecuteDownload, "DownloadAll");
            RefreshCommand = new ButtonCommand(OnRefresh, "Refresh");
            OpenCommand = new ButtonCommand(OnOpen, "Open");
            Open3DCommand = new ButtonCommand(On3DOpen, "Open3D")
            {
                IsVisible = false
            };

            // The subscription depends on the grouping setting existing, since the removal path in
            // OnExamDataCollectionChanged reads IssGroupbyApplication.Value.
            if (IssGroupbyApplication != null)
            {
                ExamDataManager.ExamDataCollectionChanged += OnExamDataCollectionChanged;
            }
        }

        protected override void OnExecuteSingleClickImage(object o)
        {
            if (o is ExamDataViewModel examDataViewModel)
            {
                // Open3D is shown only when the item's own 3D command is visible and its
                // conversion state is Converted. Open is then labelled Open2D, otherwise it goes
                // back to Open.
                Open3DCommand.IsVisible = examDataViewModel.Carotid3DIcon.Open3DCommand.IsVisible
                                            && examDataViewModel.Carotid3DIcon.ConvertStatus == Carotid3DConvertStates.Converted;
                OpenCommand.Description = Open3DCommand.IsVisible ? "Open2D" : "Open";

                base.OnExecuteSingleClickImage(o);
            }
        }

        private void On3DOpen(object obj)
        {
            // Selected flat items in any group take priority over child-group items. With nothing
            // selected, a hint is shown and the null-conditional skips execution.
            var examDataViewModel = Groups.SelectMany(g => g.ExamDatas).FirstOrDefault(d => d.IsSelected)
                ?? Groups.SelectMany(g => g.ChildGroups.SelectMany(x => x.ExamDatas)).FirstOrDefault(d => d.IsSelected);
            if (examDataViewModel == null)
            {
                UiManager.ShowHintMessage("SelectOneExamData");
            }

            examDataViewModel?.Carotid3DIcon.Open3DCommand.Execute(this);
        }

        public void InitializeDatas()
        {
            AddItems(ExamDataManager.ExamDatas);
        }

        public void InitializeDatas(IEnumerable<ExamData> examDatas)
        {
            AddItems(examDatas);
        }

        public void SetSelectedExamData(ExamData examData)
        {
            // Flat lists in all groups are searched first, then carotid child groups. An Id found
            // in neither leaves selection unchanged.
            var group = Groups.FirstOrDefault(g => (g.ExamDatas.Any(d => d.Id == examData.Id)))
                        ?? Groups.FirstOrDefault(g => (g.ChildGroups.SelectMany(x => x.ExamDatas)).Any(d => d.Id == examData.Id));
            if (group != null)
            {
                group.IsSelected = true;

                // CarotidInfo decides the path. Carotid items select their side group and then the
                // item within it. Other items clear child-group selection and select the flat
                // entry.
                if (examData.CarotidInfo != null)
                {
                    group.SetSelectedChildGroup(examData.CarotidInfo.CarotidScanType);
                    group.SetSelectedChildGroupExamData(examData);
                }
                else
                {
                    group.ClearSelectedChildGroup();

                    var examDataViewModel = group.ExamDatas.FirstOrDefault(r => r.Id == examData.Id);
                    if (examDataViewModel != null)
                    {
                        examDataViewModel.IsSelected = true;
                    }
                }
            }
        }

        private void OnOpen(object obj)
        {
            var examDataViewModel = Groups.SelectMany(g => g.ExamDatas).FirstOrDefault(d => d.IsSelected);
            if (examDataViewModel == null)
            {
                examDataViewModel = Groups.SelectMany(g => g.ChildGroups.SelectMany(x => x.ExamDatas)).FirstOrDefault(d => d.IsSelected);
            } 
            
            if (examDataViewModel == null)
            {
                UiManager.ShowHintMessage("SelectOneExamData");
            }

            OnExecuteDoubleClickImage(examDataViewModel);
        }

        /// <summary>
        /// This is an async void handler, so failures are logged instead of thrown, and IsBusy is
        /// reset in finally either way. The awaited result is not used here.
        /// </summary>
        private async void OnRefresh(object obj)
        {
            try
            {
                IsBusy = true;
                await ExamDataManager.GetSelectedExamDatasAsync(true);
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"terminal datas OnRefresh ex {e}");
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void OnExecuteDownload(object o)
        {
            ExamDataManager.DownLoad();
        }

        protected override void OnIsGroupbyApplicationValueChanged(object sender, EventArgs eventArgs)
        {
            // Rebuilds the groups: they are emptied, then the manager's whole current list is
            // passed as added items with no removals.
            Groups.Clear();
            OnExamDataCollectionChanged(null, new CollectionChangedArgs<ExamData>(null, ExamDataManager.ExamDatas));
        }

        private void OnExamDataCollectionChanged(object sender, CollectionChangedArgs<ExamData> args)
        {
            if (args.RemovedItems != null)
            {
                foreach (var item in args.RemovedItems)
                {
                    // When grouped by application, the group is matched by Application
                    // case-insensitively. Otherwise every item lives in the first group. A missing
                    // group turns the removal into a no-op.
                    var group = IssGroupbyApplication.Value
                        ? Groups.FirstOrDefault(
                            x => string.Compare(x.Description, item.Application,
                                     System.StringComparison.CurrentCultureIgnoreCase) == 0)
                        : Groups.FirstOrDefault();
                    // The removal changes bound collections and disposes items, so it is
                    // marshalled to the main dispatcher. The Open3D and Open button state is reset
                    // for each removed item, whether or not that item was selected.
                    PlatformManager.MainDispatcher.Invoke(() => { group?.RemoveExamData(item); });
                    Open3DCommand.IsVisible = false;
                    OpenCommand.Description = "Open";
                }
            }

            if (args.AddedItems != null)
            {
                AddItems(args.AddedItems);
            }

            // Download stays enabled only while any group exists. Patient info is cleared and
            // announced after every change.
            DownloadCommand.IsEnabled = Groups.Count > 0;
            PatienInfoProperties = null;
            this.OnPropertyChanged(() => PatienInfoProperties);
        }

        protected override void OnDispose()
        {
            // Matches the conditional subscription in the constructor. Removing a handler that was
            // never added has no effect.
            ExamDataManager.ExamDataCollectionChanged -= OnExamDataCollectionChanged;
            base.OnDispose();
        }
    }
}

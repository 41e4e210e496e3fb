/*
 * Lists exam papers for a teaching tab by mirroring the teaching manager's add, remove and update
 * events into ExamPapers. After each collection change the list is re-sorted newest first.
 * InitData loads the first page, and show-more requests more using the count already listed as the
 * skip. The commands take a paper id as their parameter: they open the editor or the distribute
 * page, or delete the paper after a Yes/No confirmation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Alsaren.IUS.Common.Args;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Client.Enums;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Teaching;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Teaching.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Teaching.ViewModels
{
    public class ExamPaperViewModel : AbstractTeachingTabItemViewModel
    {
        /// <summary>
        /// ExamPapers reads and writes this same field, so handlers that edit _examPapers edit what
        /// ExamPapers returns.
        /// </summary>
        public ObservableCollection<ExamPaperDataViewModel> _examPapers;

        public ObservableCollection<ExamPaperDataViewModel> ExamPapers
        {
            get { return _examPapers; }
            set
            {
                _examPapers = value;
                OnPropertyChanged(() => ExamPapers);
            }
        }

        public ButtonCommand CreateCommand { set; get; }
        public ButtonCommand DeleteCommand { set; get; }
        public ButtonCommand UpdateCommand { set; get; }
        public ButtonCommand DistributeCommand { set; get; }
        public ButtonCommand ShowMoreCommand { set; get; }

        public ExamPaperViewModel(string actionDescription)
            : base(actionDescription)
        {
            _examPapers = new ObservableCollection<ExamPaperDataViewModel>();
            CreateCommand = new ButtonCommand(OnShowCreate);
            DeleteCommand = new ButtonCommand(OnDeleteExam);
            UpdateCommand = new ButtonCommand(OnUpdateExam);
            ShowMoreCommand = new ButtonCommand(OnExecuteShowMore);
            DistributeCommand = new ButtonCommand(OnDistributeExam);
            // LoadDataBeforeShowMainPage is called before the handlers are attached; all of this
            // is skipped when no manager is available.
            if (TeachingManager != null)
            {
                TeachingManager.LoadDataBeforeShowMainPage();
                TeachingManager.ExamPaperCollectionChanged += OnExamPaperCollectionChanged;
                TeachingManager.ExamPaperUpdated += OnExamPaperUpdated;
            }
        }

        public override async void InitData()
        {
            try
            {
                PlatformManager.MainDispatcher.Invoke(() =>
                {
                    IsBusy = true;
                });
                await TeachingManager.GetExamPapers();
            }
            catch (Exception ex)
            {
                Logger.WriteLineError(string.Format("Get ExamPapers failed, ex:{0}", ex));
            }
            finally
            {
                PlatformManager.MainDispatcher.Invoke(() =>
                {
                    IsBusy = false;
                });
            }
        }

        /// <summary>
        /// Unknown ids are appended and matched ones are replaced in place. No re-sort happens
        /// here, so an updated paper keeps its position.
        /// </summary>
        private void OnExamPaperUpdated(object sender, ExamPaper record)
        {
            var updateUser = _examPapers.FirstOrDefault(a => a.Id == record.Id);
            int index = _examPapers.IndexOf(updateUser);
            if (index >= 0)
            {
                _examPapers.Remove(updateUser);
                _examPapers.Insert(index, new ExamPaperDataViewModel(record));
            }
            else
            {
                _examPapers.Add(new ExamPaperDataViewModel(record));
            }
        }

        /// <summary>
        /// Removals run before additions, and an id that is not listed passes null to Remove, which
        /// changes nothing.
        /// </summary>
        private void OnExamPaperCollectionChanged(object sender, CollectionChangedArgs<ExamPaper> args)
        {
            if (args.RemovedItems != null)
            {
                foreach (var item in args.RemovedItems)
                {
                    _examPapers.Remove(ExamPapers.FirstOrDefault(a => a.Id == item.Id));
                }
            }
            if (args.AddedItems != null)
            {
                foreach (var item in args.AddedItems)
                {
                    _examPapers.Add(new ExamPaperDataViewModel(item));
                }
            }

            // The list is then swapped for a new collection ordered by newest CreateTime. Through
            // the setter this also replaces _examPapers and raises ExamPapers' change, so bound
            // views pick up the sorted list.
            ExamPapers = new ObservableCollection<ExamPaperDataViewModel>(_examPapers.OrderByDescending(item => item.CreateTime));
        }

        private void OnDistributeExam(Object obj)
        {
            // The command parameter carries the paper id as its string form; a null or empty one
            // does nothing.
            if (obj != null && !String.IsNullOrEmpty(obj.ToString()))
            {
                var viewModel = new DistributeExamViewModel(obj.ToString());
                // InitClassData is async void and not awaited, so the page is shown while its
                // class list may still be loading.
                viewModel.InitClassData();
                UIManager.ShowPageAsync<IDistributeExamViewModel>(viewModel);
            }
        }

        private async void OnExecuteShowMore(object obj)
        {
            try
            {
                PlatformManager.MainDispatcher.Invoke(() =>
                {
                    IsBusy = true;
                });
                // The offset is the number of papers already listed, so loaded papers are not
                // requested again.
                int skip = ExamPapers.Count;

                await TeachingManager.GetExamPapers(skip);
            }
            catch (Exception ex)
            {
                Logger.WriteLineError(string.Format("GetMoreExamPaperss failed, ex:{0}", ex));
            }
            finally
            {
                PlatformManager.MainDispatcher.Invoke(() =>
                {
                    IsBusy = false;
                });
            }
        }

        private void OnUpdateExam(object obj)
        {
            if (obj != null && !string.IsNullOrEmpty(obj.ToString()))
            {
                var id = obj.ToString();
                // The paper is looked up in the manager's ExamPapers. If the id is absent,
                // FirstOrDefault gives null and the editor receives a view model with every field
                // at its default.
                var vm = new AddExamPaperViewModel(new ExamPaperDataViewModel(TeachingManager.ExamPapers.FirstOrDefault(a => a.Id == id)));
                UIManager.ShowPageAsync<IAddExamPaperViewModel>(vm);
            }
        }

        private async void OnDeleteExam(object obj)
        {
            // A success hint appears only when the manager returns true, and ExamPapers is not
            // changed here.
            if (MessageBoxResult.Yes == UIManager.ShowMessageBox("Warning", "ConfirmDeleteExamMessage", MessageBoxButtonEnum.YesNo))
            {
                if (obj != null && !string.IsNullOrEmpty(obj.ToString()))
                {
                    var id = obj.ToString();
                    var result = await TeachingManager.DeleteExamPaper(id);
                    if (result)
                    {
                        UIManager.ShowHintMessage("DeleteSuccess");

                    }
                }
            }
        }

        private void OnShowCreate(object obj)
        {
            var vm = new AddExamPaperViewModel();
            // OnAddSubject is called once with null on the new editor before it is shown.
            vm.OnAddSubject(null);
            UIManager.ShowPageAsync<IAddExamPaperViewModel>(vm);
        }
    }
}

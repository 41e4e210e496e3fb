/*
 * Lists a teacher's student classes and, for the selected class, that class's exam infos, filtered
 * by submitted state and loaded in pages. Changing SelectedClass or IsSubmitted reloads page one
 * through GetExamInfos. A request counter lets older, slower responses be discarded, so the list
 * never mixes results from different class or filter choices.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Teaching;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Teaching.ViewModels
{
    public class StudentExamInfosViewModel : AbstractTeachingTabItemViewModel
    {
        private StudentClassViewModel _selectedClass;
        private bool _isSubmitted;
        /// <summary>
        /// This counter is incremented by each full reload; a response is applied only if the
        /// counter still matches.
        /// </summary>
        private int _examInfosRequest;

        public ButtonCommand ShowMoreCommand { get; set; }

        public ButtonCommand RefreshCommand { get; set; }

        public ObservableCollection<StudentClassViewModel> Classes { get; set; }

        public ObservableCollection<StudentExamInfoItemViewModel> ExamInfos { get; set; }

        public StudentClassViewModel SelectedClass
        {
            get { return _selectedClass; }
            set
            {
                // Every assignment reloads exam infos, even when the same class is assigned again.
                _selectedClass = value;
                GetExamInfos();
                OnPropertyChanged(() => SelectedClass);
            }
        }

        public bool IsSubmitted
        {
            get { return _isSubmitted; }
            set
            {
                _isSubmitted = value;
                GetExamInfos();
                OnPropertyChanged(() => IsSubmitted);
            }
        }

        public StudentExamInfosViewModel(string actionDescription)
            : base(actionDescription)
        {
            Classes = new ObservableCollection<StudentClassViewModel>();
            ExamInfos = new ObservableCollection<StudentExamInfoItemViewModel>();
            ShowMoreCommand = new ButtonCommand(OnExecuteShowMore);
            RefreshCommand = new ButtonCommand(OnRefresh);
        }

        public override async void InitData()
        {
            IsBusy = true;

            var classes = await TeachingManager.GetStudentClasses();
            // The Id is remembered before Classes is cleared, so the same class can be reselected
            // after a refresh.
            string selectedClassId = SelectedClass?.Id;

            Classes.Clear();
            foreach (var item in classes)
            {
                // Classes with a repeated Id keep only their first entry.
                if (Classes.FirstOrDefault(x => x.Id == item.Id) == null)
                {
                    Classes.Add(new StudentClassViewModel(item));
                }
            }
            // With no classes, the selection is left as it was and no exam query starts.
            if (Classes.Count > 0)
            {
                // Reselects the class with the remembered Id, or the first class if it has gone.
                // The setter then starts GetExamInfos.
                SelectedClass = Classes.FirstOrDefault(x => x.Id == selectedClassId) ?? Classes.FirstOrDefault();
            }

            IsBusy = false;
        }

        private void OnRefresh(object obj)
        {
            InitData();
        }

        private async void GetExamInfos()
        {
            IsBusy = true;

            // Example: selecting class A takes request 1 and class B takes request 2. If A's
            // response arrives later, 1 != 2 and it is dropped. The newer call is the one that
            // clears IsBusy.
            int request = ++_examInfosRequest;
            ExamInfos.Clear();
            if (SelectedClass != null)
            {
                // Offset 0 loads the first page for the current class and submitted filter.
                var examInfos = await TeachingManager.FindStudentExamInfo(SelectedClass.Id, IsSubmitted, 0, string.Empty);
                if (request != _examInfosRequest)
                {
                    return;
                }
                foreach (var item in examInfos)
                {
                    if (ExamInfos.FirstOrDefault(x => x.Id == item.Id) == null)
                    {
                        ExamInfos.Add(new StudentExamInfoItemViewModel(item));
                    }
                }
            }

            IsBusy = false;
        }

        private async void OnExecuteShowMore(object obj)
        {
            IsBusy = true;

            if (SelectedClass != null)
            {
                // The counter is read without being incremented, so a class or filter change
                // during the load invalidates this page while earlier pages stay.
                int request = _examInfosRequest;
                // The number of items already shown is the paging offset.
                var examInfos = await TeachingManager.FindStudentExamInfo(SelectedClass.Id, IsSubmitted, ExamInfos.Count, string.Empty);
                if (request != _examInfosRequest)
                {
                    return;
                }
                foreach (var item in examInfos)
                {
                    // Items already listed are skipped in case the new page overlaps earlier ones.
                    if (ExamInfos.FirstOrDefault(x => x.Id == item.Id) == null)
                    {
                        ExamInfos.Add(new StudentExamInfoItemViewModel(item));
                    }
                }
            }

            IsBusy = false;
        }
    }
}
